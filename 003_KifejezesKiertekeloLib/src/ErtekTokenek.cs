/*
 * Defines a tagged value, Ertek, and the token classes that build and evaluate an expression tree.
 * Ertek holds one of four kinds as an integer type code plus the matching payload, and it can be
 * created only through its factory methods. Operator tokens link into a tree when
 * OperandusokBegyujtese pops their operands off a stack of subtrees and pushes the operator back.
 * Their Erteke then evaluates by reading the children's Erteke recursively. Once TreeViewFeltoltes
 * binds a Windows Forms TreeNode to a token, each evaluation also writes the result into that
 * node's text through NodeFeliratCsere, and ReszfaCsere swaps a subtree anywhere below a node
 * while keeping its label.
 */
using System;
using System.Collections.Generic;

namespace KifejezesKiertekeloLib
{
public class Ertek
{
	public const int ERTEK_TIPUS_STRING = 1;
	public const int ERTEK_TIPUS_EGESZ = 2;
	public const int ERTEK_TIPUS_LEBEGOPONTOS = 3;
	public const int ERTEK_TIPUS_LOGIKAI = 4;

	public Int32 ErtekTipus { get { return m_ErtekTipus; } }
	public string ErtekTipusSzoveg
	{
		get
		{
			if (ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ) return "Egész";
			if (ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS) return "Lebegőpontos";
			if (ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI) return "Logikai";
			if (ErtekTipus == Ertek.ERTEK_TIPUS_STRING) return "String";
			return "Nem definiált";
		}
	}

	public string SzovegErtek { get { return m_SzovegErtek; } }
	public int EgeszErtek { get { return m_EgeszErtek; } }
	/// <summary>
	/// The only setter: it replaces the float payload without changing ErtekTipus, so on a value of
	/// another kind ToString and the operators never read the new number.
	/// </summary>
	public double LebegopontosErtek { get { return m_LebegopontosErtek; } set { m_LebegopontosErtek = value; } }
	public bool LogikaiErtek { get { return m_LogikaiErtek; } }

	public override string ToString()
	{
		if (ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ) return EgeszErtek.ToString();
		if (ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS) return LebegopontosErtek.ToString();
		if (ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI) return LogikaiErtek.ToString();
		if (ErtekTipus == Ertek.ERTEK_TIPUS_STRING) return SzovegErtek;
		return "?";
	}

	public static Ertek UjSzovegErtek(string Szoveg)
	{
		Ertek UjErtek;
		UjErtek = new Ertek();
		UjErtek.m_ErtekTipus = ERTEK_TIPUS_STRING;
		UjErtek.m_SzovegErtek = Szoveg;
		return UjErtek;
	}

	public static Ertek UjEgeszErtek(int Egesz)
	{
		Ertek UjErtek;
		UjErtek = new Ertek();
		UjErtek.m_ErtekTipus = ERTEK_TIPUS_EGESZ;
		UjErtek.m_EgeszErtek = Egesz;
		return UjErtek;
	}

	public static Ertek UjLebegopontosErtek(double Lebegopontos)
	{
		Ertek UjErtek;
		UjErtek = new Ertek();
		UjErtek.m_ErtekTipus = ERTEK_TIPUS_LEBEGOPONTOS;
		UjErtek.m_LebegopontosErtek = Lebegopontos;
		return UjErtek;
	}

	public static Ertek UjLogikaiErtek(bool Logikai)
	{
		Ertek UjErtek;
		UjErtek = new Ertek();
		UjErtek.m_ErtekTipus = ERTEK_TIPUS_LOGIKAI;
		UjErtek.m_LogikaiErtek = Logikai;
		return UjErtek;
	}

	/// <summary>
	/// Instances come only from the four Uj* factories, each setting the type code and one payload,
	/// so the other payload fields keep their defaults (null, 0, 0.0, false).
	/// </summary>
	private Ertek()
	{
	}

	private Int32 m_ErtekTipus; //string - 1, int - 2, double/float - 3, bool - 4

	private string m_SzovegErtek;
	private int m_EgeszErtek;
	private double m_LebegopontosErtek;
	private bool m_LogikaiErtek;
}

public abstract class Token
{
	public const int TOKEN_TIPUS_NEM_DEFINIALT = 0;
	public const int TOKEN_TIPUS_OPERATOR = 1;
	public const int TOKEN_TIPUS_FUNKCIO = 2;
	public const int TOKEN_TIPUS_ERTEK = 3;
	public const int TOKEN_TIPUS_NYITO_ZAROJEL = 4;
	public const int TOKEN_TIPUS_CSUKO_ZAROJEL = 5;
	public const int TOKEN_TIPUS_OPERANDUS_SZEPARATOR = 6;
	public const int TOKEN_TIPUS_SPECIALIS_ERTEK = 7;

	public abstract Ertek Erteke { get; }
	public Int32 TokenTipusa { get { return m_TokenTipusa; } }
	public string TokenTipusSzoveg
	{
		get
		{
			if (TokenTipusa == TOKEN_TIPUS_CSUKO_ZAROJEL) return "Csukó zárójel";
			// For a value token this reads Erteke, which for ErtekToken also relabels any bound
			// tree node.
			if (TokenTipusa == TOKEN_TIPUS_ERTEK) return Erteke.ErtekTipusSzoveg;
			if (TokenTipusa == TOKEN_TIPUS_FUNKCIO) return "Függvény";
			if (TokenTipusa == TOKEN_TIPUS_NYITO_ZAROJEL) return "Nyitó zárójel";
			if (TokenTipusa == TOKEN_TIPUS_OPERANDUS_SZEPARATOR) return "Operandus szeparátor";
			if (TokenTipusa == TOKEN_TIPUS_OPERATOR) return "Operátor";
			if (TokenTipusa == TOKEN_TIPUS_SPECIALIS_ERTEK) return "Speciális érték";
			return "?";
		}
	}
	public string Szoveg { get { return m_Szoveg; } }
	public int KezdoPozicio { get { return m_KezdoPozicio; } }
	/// <summary>
	/// Set from outside; NyitoZarojelOperatorToken reads it as the stack depth that lies below its
	/// own contents.
	/// </summary>
	public int ErtekStackMerete { get { return m_ErtekStackMerete; } set { m_ErtekStackMerete = value; } }
	/// <summary>
	/// OperatorToken returns m_Prioritas instead; in this file the unary, bracket and separator
	/// tokens use 10 and addition uses 4.
	/// </summary>
	public virtual int Prioritas { get { throw new KifejezesException(this, "Ennek a tokennek nem lehet meghatározni a prioritását!"); } }
	public virtual string KomplettKifejezes { get { return m_Szoveg; } }
	/// <summary>
	/// A left operand "+" labelled by its parent reads "bal:+".
	/// </summary>
	public virtual string ReszfaSzoveg { get { return this.MagyarazoNev(true) + m_Szoveg; } }
	public virtual void OperandusokBegyujtese(Stack<Token> Reszfak)
	{
		throw new KifejezesException(this, "Az operandusok begyűjtését elvégző metódusnak hívnia kellett volna a virtuális metódus helyetté?");
	}
	/// <summary>
	/// An empty label gives "" whatever KellMagyarazoNev says.
	/// </summary>
	public virtual string MagyarazoNev(bool KellMagyarazoNev)
	{
		if (KellMagyarazoNev && m_MagyarazoSzoveg.Length > 0)
			return m_MagyarazoSzoveg + ":";
		else
			return "";
	}
	/// <summary>
	/// Leaves have no children to search; operator tokens override this to look through their
	/// operands.
	/// </summary>
	public virtual bool ReszfaCsere(Token EredetiReszfa, Token UjReszfa)
	{
		return false;
	}

	/// <summary>
	/// Keeps Node so that later Erteke calls can rewrite its text with the result, and Tag points
	/// back to this token.
	/// </summary>
	public virtual void TreeViewFeltoltes(System.Windows.Forms.TreeNode Node)
	{
		Node.Text = this.ReszfaSzoveg;
		Node.Tag = this;
		this.m_Node = Node;
		TreeViewFeltoltesGyerekek(Node);
	}
	public virtual void TreeViewFeltoltesGyerekek(System.Windows.Forms.TreeNode Node)
	{
	}

	// Eredeti értéket visszaadja
	protected Ertek NodeFeliratCsere(Ertek e)
	{
		if (m_Node != null)
			m_Node.Text = this.ReszfaSzoveg + ": " + e.ToString() +" ["+e.ErtekTipusSzoveg;
		return e;
	}
	protected Token()
	{
		m_MagyarazoSzoveg = "";
		m_Node = null;
	}

	/// <summary>
	/// Public so that parents can set it: binary operators write "bal" and "jobb", and every
	/// ReszfaCsere copies it onto the replacement.
	/// </summary>
	public string m_MagyarazoSzoveg;
	protected Int32 m_TokenTipusa;
	protected string m_Szoveg;
	protected Int32 m_KezdoPozicio;
	protected Int32 m_ErtekStackMerete;
	/// <summary>
	/// Null until TreeViewFeltoltes binds a node.
	/// </summary>
	private System.Windows.Forms.TreeNode m_Node;
}

public class ErtekToken : Token
{
	public ErtekToken(string TokenSzoveg, Int32 TokenKezdoPozicio, Ertek TokenErteke)
	{
		m_TokenTipusa = Token.TOKEN_TIPUS_ERTEK;
		m_Szoveg = TokenSzoveg;
		m_KezdoPozicio = TokenKezdoPozicio;
		m_Erteke = TokenErteke;
	}
	public override string KomplettKifejezes
	{
		get
		{
			return m_Szoveg;
		}
	}
	public override Ertek Erteke
	{
		get
		{
			// Evaluation just returns the stored value, relabelling the bound node on the way.
			return NodeFeliratCsere(m_Erteke);
		}
	}
	private Ertek m_Erteke;
}

public abstract class OperatorToken : Token
{
	public override int Prioritas { get { return m_Prioritas; } }
	protected OperatorToken()
	{
	}

	protected Int32 m_Prioritas;
}

public abstract class UnarisOperatorToken : OperatorToken
{
	public override string KomplettKifejezes
	{
		get
		{
			return m_Szoveg + m_Operandus.KomplettKifejezes;
		}
	}
	/// <summary>
	/// Takes the top subtree as the only operand and pushes itself, so the stack size stays the
	/// same: [a, b] becomes [a, -b].
	/// </summary>
	public override void OperandusokBegyujtese(Stack<Token> Reszfak)
	{
		if (Reszfak.Count < 1)
			throw new KifejezesException(this, "Nincs elég operandus!");
		m_Operandus = Reszfak.Pop();
		Reszfak.Push(this);
	}
	/// <summary>
	/// Checks the direct operand first, then searches inside it; the replacement inherits the old
	/// operand's label.
	/// </summary>
	public override bool ReszfaCsere(Token EredetiReszfa, Token UjReszfa)
	{
		if (EredetiReszfa == m_Operandus)
		{
			UjReszfa.m_MagyarazoSzoveg = m_Operandus.m_MagyarazoSzoveg;
			m_Operandus = UjReszfa;
			return true;
		}
		else
			return m_Operandus.ReszfaCsere(EredetiReszfa, UjReszfa);
	}

	public override void TreeViewFeltoltesGyerekek(System.Windows.Forms.TreeNode Node)
	{
		System.Windows.Forms.TreeNode OperandusNode;
		OperandusNode = new System.Windows.Forms.TreeNode();
		Node.Nodes.Add(OperandusNode);
		m_Operandus.TreeViewFeltoltes(OperandusNode);
	}

	protected UnarisOperatorToken()
	{
		m_Operandus = null;
	}

	protected Token m_Operandus;
}

public class MinuszOperatorToken : UnarisOperatorToken
{
	public MinuszOperatorToken(Int32 TokenKezdoPozicio)
	{
		m_TokenTipusa = TOKEN_TIPUS_OPERATOR;
		m_Szoveg = "-";
		m_KezdoPozicio = TokenKezdoPozicio;
		m_Prioritas = 10;
	}

	public override Ertek Erteke
	{
		get
		{
			Ertek Operandus;
			Operandus = m_Operandus.Erteke;
			// An integer stays an integer and a float stays a float; logical or string operands
			// throw.
			if (Operandus.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
				return NodeFeliratCsere(Ertek.UjEgeszErtek(-Operandus.EgeszErtek));
			if (Operandus.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
				return NodeFeliratCsere(Ertek.UjLebegopontosErtek(-Operandus.LebegopontosErtek));
			throw new KifejezesException(this, "Ennek a műveletnek csak egészen vagy lebegőpontos számon van értelme!");
		}
  }
}

public class NemOperatorToken : UnarisOperatorToken
{
	public NemOperatorToken(Int32 TokenKezdoPozicio)
	{
		m_TokenTipusa = TOKEN_TIPUS_OPERATOR;
		m_Szoveg = "!";
		m_KezdoPozicio = TokenKezdoPozicio;
		m_Prioritas = 10;
	}
	
	public override Ertek Erteke
	{
		get
		{
			Ertek Operandus;
			Operandus = m_Operandus.Erteke;
			if (Operandus.ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI)
				return NodeFeliratCsere(Ertek.UjLogikaiErtek(!Operandus.LogikaiErtek));
			throw new KifejezesException(this, "Ennek a műveletnek csak logikai értéken van értelme!");
		}
	}
}

/// <summary>
/// Gathers every subtree pushed after it into one list, printed as "(a, b)" and evaluated only when
/// the list holds exactly one element.
/// </summary>
public class NyitoZarojelOperatorToken : UnarisOperatorToken
{
	public NyitoZarojelOperatorToken(Int32 TokenKezdoPozicio)
	{
		m_Ertekek = null;
		m_TokenTipusa = TOKEN_TIPUS_NYITO_ZAROJEL;
		m_Szoveg = "(";
		m_KezdoPozicio = TokenKezdoPozicio;
		m_Prioritas = 10;
		m_Ertekek = new List<Token>();
	}

	public int ErtekekSzama { get { return m_Ertekek.Count; } }
	public override string KomplettKifejezes
	{
		get
		{
			string KomplettKifejezes = "(";
			for (int i = 0; i < m_Ertekek.Count; ++i)
			{
				KomplettKifejezes += m_Ertekek[i].KomplettKifejezes;
				if (i < m_Ertekek.Count - 1)
					KomplettKifejezes += ", ";
			}
			KomplettKifejezes += ")";
			return KomplettKifejezes;
		}
  }
	public override string ReszfaSzoveg
	{
		get
		{
			return MagyarazoNev(true) + "Kiértékelés";
		}
	}
	public override Ertek Erteke
	{
		get
		{
			// An empty list throws here as well as one with two or more elements.
			if (m_Ertekek.Count != 1)
				throw new KifejezesException(this, "Ez a függvény több paramétert is kapott, de nem tudja kezelni!");
			return NodeFeliratCsere(m_Ertekek[0].Erteke);
		}
	}
	public Token GetErtek(int Index)
	{
		return m_Ertekek[Index];
	}
	public override void OperandusokBegyujtese(Stack<Token> Reszfak)
	{
		// ErtekStackMerete marks the depth before the contents, and everything above it is popped
		// and inserted at the front to keep left-to-right order: mark 1 and stack [x, a, b] give
		// m_Ertekek [a, b] and stack [x, group]; depth equal to the mark gives an empty list.
		if (Reszfak.Count < ErtekStackMerete)
			throw new KifejezesException(this, "A függvény nem kapta meg a szükséges számú operandust. Lehetséges, hogy az operandusok elválasztásához a ',' vesszőt nem jól használták!");
		while (Reszfak.Count > ErtekStackMerete)
			m_Ertekek.Insert(0, Reszfak.Pop());
		Reszfak.Push(this);
	}
	public override bool ReszfaCsere(Token EredetiReszfa, Token UjReszfa)
	{
		// Each element is compared directly, then searched recursively, left to right; the first
		// match is replaced and the search stops.
		for (int i = 0; i < m_Ertekek.Count; ++i)
		{
			if (m_Ertekek[i] == EredetiReszfa)
			{
				UjReszfa.m_MagyarazoSzoveg = m_Ertekek[i].m_MagyarazoSzoveg;
				m_Ertekek[i] = UjReszfa;
				return true;
			}
			if (m_Ertekek[i].ReszfaCsere(EredetiReszfa, UjReszfa)) return true;
		}
		return false;
	}
	public override void TreeViewFeltoltesGyerekek(System.Windows.Forms.TreeNode Node)
	{
		System.Windows.Forms.TreeNode OperandusNode;
		for (int i = 0; i < m_Ertekek.Count; ++i)
		{
			OperandusNode = new System.Windows.Forms.TreeNode();
			Node.Nodes.Add(OperandusNode);
			m_Ertekek[i].TreeViewFeltoltes(OperandusNode);
		}
	}

	protected List<Token> m_Ertekek;
}

/// <summary>
/// Its Erteke always throws, so this token carries only its type, text and position.
/// </summary>
public class CsukoZarojelOperatorToken : UnarisOperatorToken
{
	public CsukoZarojelOperatorToken(Int32 TokenKezdoPozicio)
	{
		m_TokenTipusa = TOKEN_TIPUS_CSUKO_ZAROJEL;
		m_Szoveg = ")";
		m_KezdoPozicio = TokenKezdoPozicio;
		m_Prioritas = 10;
	}
	
	public override Ertek Erteke
	{
		get
		{
			throw new KifejezesException(this, "Ez a függvény nem adhat vissza értéket!");
		}
	}
}

/// <summary>
/// Like the closing bracket, this token cannot be evaluated.
/// </summary>
public class OperandusSzeparatorOperatorToken : UnarisOperatorToken
{
	public OperandusSzeparatorOperatorToken(Int32 TokenKezdoPozicio)
	{
		m_TokenTipusa = TOKEN_TIPUS_OPERANDUS_SZEPARATOR;
		m_Szoveg = ",";
		m_KezdoPozicio = TokenKezdoPozicio;
		m_Prioritas = 10;
	}
	
	public override Ertek Erteke
	{
		get
		{
			throw new KifejezesException(this, "Ez a függvény nem adhat vissza értéket!");
		}
	}
}

public abstract class BinarisOperatorToken : OperatorToken
{
	public override string KomplettKifejezes
	{
		get
		{
			return m_Operandus1.KomplettKifejezes + " " + m_Szoveg + " " + m_Operandus2.KomplettKifejezes;
		}
	}
	public override void OperandusokBegyujtese(Stack<Token> Reszfak)
	{
		// Pops the right operand first because it was pushed last, so [a, b] becomes [a + b]; any
		// earlier labels on the operands are overwritten with "bal" and "jobb".
		if (Reszfak.Count < 2)
			throw new KifejezesException(this, "Nincs elég operandus!");
		m_Operandus2 = Reszfak.Pop();
		m_Operandus1 = Reszfak.Pop();
		m_Operandus1.m_MagyarazoSzoveg = "bal";
		m_Operandus2.m_MagyarazoSzoveg = "jobb";
		Reszfak.Push(this);
	}
	public override bool ReszfaCsere(Token EredetiReszfa, Token UjReszfa)
	{
		// Search order: left operand directly, inside the left, right operand directly, then
		// inside the right.
		if (m_Operandus1 == EredetiReszfa)
		{
			UjReszfa.m_MagyarazoSzoveg = m_Operandus1.m_MagyarazoSzoveg;
			m_Operandus1 = UjReszfa;
			return true;
		}
		else
		if (m_Operandus1.ReszfaCsere(EredetiReszfa, UjReszfa))
			return true;
		else
		if (m_Operandus2 == EredetiReszfa)
		{
			UjReszfa.m_MagyarazoSzoveg = m_Operandus2.m_MagyarazoSzoveg;
			m_Operandus2 = UjReszfa;
			return true;
		}
		else
		if (m_Operandus2.ReszfaCsere(EredetiReszfa, UjReszfa))
			return true;
		else
			return false;
	}
	public override void TreeViewFeltoltesGyerekek(System.Windows.Forms.TreeNode Node)
	{
		System.Windows.Forms.TreeNode OperandusNode1;
		System.Windows.Forms.TreeNode OperandusNode2;
		OperandusNode1 = new System.Windows.Forms.TreeNode();
		Node.Nodes.Add(OperandusNode1);
		// The left child node is added before the right, so the tree shows the operands in source
		// order.
		m_Operandus1.TreeViewFeltoltes(OperandusNode1);
		OperandusNode2 = new System.Windows.Forms.TreeNode();
		Node.Nodes.Add(OperandusNode2);
		m_Operandus2.TreeViewFeltoltes(OperandusNode2);
	}

	protected BinarisOperatorToken()
	{
		m_Operandus1 = null;
		m_Operandus2 = null;
	}

	protected Token m_Operandus1;
	protected Token m_Operandus2;
}

public class OsszeadasOperatorToken : BinarisOperatorToken
{
	public OsszeadasOperatorToken(Int32 TokenKezdoPozicio)
	{
		m_TokenTipusa = TOKEN_TIPUS_OPERATOR;
		m_Szoveg = "+";
		m_KezdoPozicio = TokenKezdoPozicio;
		m_Prioritas = 4;
	}
	
	public override Ertek Erteke
	{
		get
		{
			Ertek Operandus1;
			Ertek Operandus2;
			Operandus1 = m_Operandus1.Erteke;
			Operandus2 = m_Operandus2.Erteke;
			// Two integers give an integer, a mix with a float gives a float (2 + 1.5 gives 3.5),
			// and two strings concatenate; logical operands, or a string with a number, throw.
			if ((Operandus1.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ) && (Operandus2.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ))
				return NodeFeliratCsere(Ertek.UjEgeszErtek(Operandus1.EgeszErtek + Operandus2.EgeszErtek));
			if ((Operandus1.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS) && (Operandus2.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS))
				return NodeFeliratCsere(Ertek.UjLebegopontosErtek(Operandus1.LebegopontosErtek + Operandus2.LebegopontosErtek));
			if ((Operandus1.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ) && (Operandus2.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS))
				return NodeFeliratCsere(Ertek.UjLebegopontosErtek(Operandus1.EgeszErtek + Operandus2.LebegopontosErtek));
			if ((Operandus1.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS) && (Operandus2.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ))
				return NodeFeliratCsere(Ertek.UjLebegopontosErtek(Operandus1.LebegopontosErtek + Operandus2.EgeszErtek));
			if ((Operandus1.ErtekTipus == Ertek.ERTEK_TIPUS_STRING) && (Operandus2.ErtekTipus == Ertek.ERTEK_TIPUS_STRING))
				return NodeFeliratCsere(Ertek.UjSzovegErtek(Operandus1.SzovegErtek + Operandus2.SzovegErtek));
			throw new KifejezesException(this, "Ennek a műveletnek csak egészen, lebegőponton vagy két stringen van értelme!");
		}
	}
}
}
