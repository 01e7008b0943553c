/*
 * Binary operator tokens for an expression evaluator, one class per operator: arithmetic (-, *, /,
 * %), comparisons (==, !=, <=, <, >=, >) and three logical combiners. Each constructor stores the
 * operator text, the token's start position and a priority, and sets the token type to 1, as every
 * class here does. OperandusokBegyujtese first hands the subtree stack to the base class, and most
 * classes then write a label onto each of the two operands. The Erteke getter reads both operands'
 * values and picks a branch by the pair of value types. It passes the computed Ertek through
 * NodeFeliratCsere and throws KifejezesException for any pair it does not handle.
 */
using System;
using System.Collections.Generic;


namespace KifejezesKiertekeloLib
{
  /// <summary>
  /// Kivonás operátor token.
  /// </summary>
  public class KivonasOperatorToken : BinarisOperatorToken
  {
    /// <summary>
    /// Kivonás operátor token konstruktor.
    /// </summary>
    /// <param name="TokenKezdoPozicio"></param>
    public KivonasOperatorToken(int TokenKezdoPozicio)
    {
      // Subtraction gets priority 5, between the comparisons (2) and multiplication (6). The start
      // position is stored as passed, with no check on its range.
      m_TokenTipusa = 1;
      m_Szoveg = "-";
      m_KezdoPozicio = TokenKezdoPozicio;
      m_Prioritas = 5;
    }

    /// <summary>
    /// Operátor kiértékelése.
    /// </summary>
    public override Ertek Erteke
    {
      get
      {
        // Both operands are evaluated before any type check. An exception raised inside either
        // subtree therefore surfaces here before this operator's own type rules are applied.
        Ertek e = m_Operandus1.Erteke;
        Ertek o = m_Operandus2.Erteke;

        // Integer minus integer stays an integer. If either side is floating, the integer side is
        // widened to double and the result is floating: 5 - 2 gives integer 3, while 5 - 1.5 gives
        // floating 3.5.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjEgeszErtek(e.EgeszErtek - o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLebegopontosErtek(e.EgeszErtek - o.LebegopontosErtek));
        }

        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLebegopontosErtek(e.LebegopontosErtek - o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLebegopontosErtek(e.LebegopontosErtek - o.LebegopontosErtek));
        }

        // Reached for any pair that includes a string or logical value, such as "a" - 1 or true -
        // false, because only the four numeric combinations are handled above.
        throw new KifejezesException(this, "Nem értelmezhető kifejezés.");
      }
    }


    /// <summary>
    /// Operátor operandusainak összegyűjtése.
    /// </summary>
    /// <param name="Reszfak"></param>
    public override void OperandusokBegyujtese(Stack<Token> Reszfak)
    {
      // The labels below are written onto m_Operandus1 and m_Operandus2, which are dereferenced
      // right after this call, so the base call has to come first.
      base.OperandusokBegyujtese(Reszfak);
      // The two lines set different texts, which tells the first operand apart from the second.
      // Erteke in this class never reads these labels.
      m_Operandus1.m_MagyarazoSzoveg = "Kivonandó";
      m_Operandus2.m_MagyarazoSzoveg = "Kivonás";
    }
  }



  /// <summary>
  /// Szorzás operátor token.
  /// </summary>
  public class SzorzasOperatorToken : BinarisOperatorToken
  {
    /// <summary>
    /// Szorzás operátor token konstruktor.
    /// </summary>
    /// <param name="TokenKezdoPozicio"></param>
    public SzorzasOperatorToken(int TokenKezdoPozicio)
    {
      // Multiplication has priority 6: one above subtraction and one below division and modulo.
      m_TokenTipusa = 1;
      m_Szoveg = "*";
      m_KezdoPozicio = TokenKezdoPozicio;
      m_Prioritas = 6;
    }

    /// <summary>
    /// Operátor kiértékelése.
    /// </summary>
    public override Ertek Erteke
    {
      get
      {
        // As in the other operators, both subtrees are fully evaluated before the types are
        // inspected.
        Ertek e = m_Operandus1.Erteke;
        Ertek o = m_Operandus2.Erteke;

        // Integer times integer stays an integer, e.g. 4 * 3 gives 12. Any floating operand makes
        // the result floating, e.g. 4 * 0.5 gives 2.0.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjEgeszErtek(e.EgeszErtek * o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLebegopontosErtek(e.EgeszErtek * o.LebegopontosErtek));
        }

        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLebegopontosErtek(e.LebegopontosErtek * o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLebegopontosErtek(e.LebegopontosErtek * o.LebegopontosErtek));
        }

        // Strings and logical values cannot be multiplied, so any pair containing one ends here.
        throw new KifejezesException(this, "Nem értelmezhető kifejezés.");
      }
    }


    /// <summary>
    /// Operátor operandusainak összegyűjtése.
    /// </summary>
    /// <param name="Reszfak"></param>
    public override void OperandusokBegyujtese(Stack<Token> Reszfak)
    {
      // Both factors get labels of the same kind, because multiplication treats its operands
      // symmetrically.
      base.OperandusokBegyujtese(Reszfak);
      m_Operandus1.m_MagyarazoSzoveg = "Egyik tényező";
      m_Operandus2.m_MagyarazoSzoveg = "Másik tényező";
    }
  }



  /// <summary>
  /// Osztás operátor token.
  /// </summary>
  public class OsztasOperatorToken : BinarisOperatorToken
  {
    /// <summary>
    /// Osztás operátor token konstruktor.
    /// </summary>
    /// <param name="TokenKezdoPozicio"></param>
    public OsztasOperatorToken(int TokenKezdoPozicio)
    {
      // Division has priority 7, the same as the remainder operator.
      m_TokenTipusa = 1;
      m_Szoveg = "/";
      m_KezdoPozicio = TokenKezdoPozicio;
      m_Prioritas = 7;
    }

    /// <summary>
    /// Operátor kiértékelése.
    /// </summary>
    public override Ertek Erteke
    {
      get
      {
        // The divisor's value must be known before the zero checks below, so both operands are
        // read up front.
        Ertek e = m_Operandus1.Erteke;
        Ertek o = m_Operandus2.Erteke;

        // A zero divisor is rejected before any type dispatch, whether it is integer 0 or floating
        // 0.0 (-0.0 also compares equal to 0). Because this check comes first, "x" / 0 reports
        // division by zero rather than the generic message.
        if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ && o.EgeszErtek == 0)
          throw new KifejezesException(this, "Nullával osztás nem értelmezhető!");
        if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS && o.LebegopontosErtek == 0)
          throw new KifejezesException(this, "Nullával osztás nem értelmezhető!");

        // Division always yields a floating result, even for two integers. Both integers are cast
        // to double first, so 7 / 2 yields 3.5 rather than the 3 that integer division would give.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLebegopontosErtek((double)e.EgeszErtek / (double)o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLebegopontosErtek(e.EgeszErtek / o.LebegopontosErtek));
        }

        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLebegopontosErtek(e.LebegopontosErtek / o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLebegopontosErtek(e.LebegopontosErtek / o.LebegopontosErtek));
        }

        // Reached only with a non-zero divisor when a string or logical value takes part, for
        // example "a" / 2 or 4 / true.
        throw new KifejezesException(this, "Nem értelmezhető kifejezés.");
      }
    }

    /// <summary>
    /// Operátor operandusainak összegyűjtése.
    /// </summary>
    /// <param name="Reszfak"></param>
    public override void OperandusokBegyujtese(Stack<Token> Reszfak)
    {
      // These labels are set only after the base call has filled the operand fields.
      base.OperandusokBegyujtese(Reszfak);
      m_Operandus1.m_MagyarazoSzoveg = "Osztandó";
      m_Operandus2.m_MagyarazoSzoveg = "Osztó";
    }
  }



  /// <summary>
  /// Maradékos osztás operátor token.
  /// </summary>
  public class MaradekosOsztasOperatorToken : BinarisOperatorToken
  {
    /// <summary>
    /// Maradékos osztás operátor token konstruktor.
    /// </summary>
    /// <param name="TokenKezdoPozicio"></param>
    public MaradekosOsztasOperatorToken(int TokenKezdoPozicio)
    {
      m_TokenTipusa = 1;
      m_Szoveg = "%";
      m_KezdoPozicio = TokenKezdoPozicio;
      // The remainder operator shares priority 7 with division.
      m_Prioritas = 7;
    }

    /// <summary>
    /// Operátor kiértékelése.
    /// </summary>
    public override Ertek Erteke
    {
      get
      {
        Ertek e = m_Operandus1.Erteke;
        Ertek o = m_Operandus2.Erteke;

        // Only integer % integer is accepted, so any floating operand, such as 7.5 % 2, gets the
        // generic error. The result follows C#'s remainder rule, taking the sign of the dividend:
        // 7 % 3 = 1, -7 % 3 = -1 and 7 % -3 = 1.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ && o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
        {
          // The zero-divisor check sits inside the integer branch. A pair that fails the type test
          // reports the generic message even if its divisor is zero, e.g. 5.0 % 0.
          if (o.EgeszErtek == 0)
            throw new KifejezesException(this, "Nullával osztás nem értelmezhető!");
          return NodeFeliratCsere(Ertek.UjEgeszErtek(e.EgeszErtek % o.EgeszErtek));
        }

        // Covers every pair except integer with integer.
        throw new KifejezesException(this, "Nem értelmezhető kifejezés.");
      }
    }

    /// <summary>
    /// Operátor operandusainak összegyűjtése.
    /// </summary>
    /// <param name="Reszfak"></param>
    public override void OperandusokBegyujtese(Stack<Token> Reszfak)
    {
      base.OperandusokBegyujtese(Reszfak);
      m_Operandus1.m_MagyarazoSzoveg = "Osztandó";
      m_Operandus2.m_MagyarazoSzoveg = "Osztó";
    }
  }





  /// <summary>
  /// Egyenlő operátor token.
  /// </summary>
  public class EgyenloOperatorToken : BinarisOperatorToken
  {
    /// <summary>
    /// Egyenlő operátor token konstruktor.
    /// </summary>
    /// <param name="TokenKezdoPozicio"></param>
    public EgyenloOperatorToken(int TokenKezdoPozicio)
    {
      // Equality has priority 2, like the other five comparison operators in this file. This class
      // defines no OperandusokBegyujtese override, so it assigns no operand labels.
      m_TokenTipusa = 1;
      m_Szoveg = "==";
      m_KezdoPozicio = TokenKezdoPozicio;
      m_Prioritas = 2;
    }

    /// <summary>
    /// Operátor kiértékelése.
    /// </summary>
    public override Ertek Erteke
    {
      get
      {
        Ertek e = m_Operandus1.Erteke;
        Ertek o = m_Operandus2.Erteke;

        // Numbers of different kinds compare by value: the integer is widened to double, so 2 ==
        // 2.0 is true.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.EgeszErtek == o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.EgeszErtek == o.LebegopontosErtek));
        }

        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LebegopontosErtek == o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LebegopontosErtek == o.LebegopontosErtek));
        }

        // Strings are compared with C#'s string ==, which is ordinal and case-sensitive, so "a" ==
        // "A" is false. Two logical values compare directly. Mixed kinds such as 1 == true or "1"
        // == 1 are not converted and fall through to the exception.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_STRING && o.ErtekTipus == Ertek.ERTEK_TIPUS_STRING)
          return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.SzovegErtek == o.SzovegErtek));
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI && o.ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI)
          return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LogikaiErtek == o.LogikaiErtek));

        // Reached when the two sides differ in kind beyond integer/floating, such as a number with
        // a string.
        throw new KifejezesException(this, "Nem értelmezhető kifejezés.");
      }
    }
  }



  /// <summary>
  /// Nem egyenlő operátor token.
  /// </summary>
  public class NemEgyenloOperatorToken : BinarisOperatorToken
  {
    /// <summary>
    /// Nem egyenlő operátor token konstruktor.
    /// </summary>
    /// <param name="TokenKezdoPozicio"></param>
    public NemEgyenloOperatorToken(int TokenKezdoPozicio)
    {
      // Not-equal has priority 2, like every comparison here, and also defines no label override.
      m_TokenTipusa = 1;
      m_Szoveg = "!=";
      m_KezdoPozicio = TokenKezdoPozicio;
      m_Prioritas = 2;
    }

    /// <summary>
    /// Operátor kiértékelése.
    /// </summary>
    public override Ertek Erteke
    {
      get
      {
        Ertek e = m_Operandus1.Erteke;
        Ertek o = m_Operandus2.Erteke;

        // Each branch returns the opposite of the matching == branch. So 2 != 2.0 is false,
        // because the integer is widened before comparing.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.EgeszErtek != o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.EgeszErtek != o.LebegopontosErtek));
        }

        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LebegopontosErtek != o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LebegopontosErtek != o.LebegopontosErtek));
        }

        // String inequality is ordinal, so "a" != "A" is true. Logical operands are compared
        // directly, and mixed kinds throw below, as in ==.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_STRING && o.ErtekTipus == Ertek.ERTEK_TIPUS_STRING)
          return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.SzovegErtek != o.SzovegErtek));
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI && o.ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI)
          return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LogikaiErtek != o.LogikaiErtek));

        throw new KifejezesException(this, "Nem értelmezhető kifejezés.");
      }
    }
  }



  /// <summary>
  /// Kisebb vagy egyenlő operátor token.
  /// </summary>
  public class KisebbEgyenloOperatorToken : BinarisOperatorToken
  {
    /// <summary>
    /// Kisebb vagy egyenlő operátor token konstruktor.
    /// </summary>
    /// <param name="TokenKezdoPozicio"></param>
    public KisebbEgyenloOperatorToken(int TokenKezdoPozicio)
    {
      // Priority 2, shared with the other comparisons.
      m_TokenTipusa = 1;
      m_Szoveg = "<=";
      m_KezdoPozicio = TokenKezdoPozicio;
      m_Prioritas = 2;
    }

    /// <summary>
    /// Operátor kiértékelése.
    /// </summary>
    public override Ertek Erteke
    {
      get
      {
        Ertek e = m_Operandus1.Erteke;
        Ertek o = m_Operandus2.Erteke;

        // Mixed integer/floating pairs are compared after widening the integer, e.g. 3 <= 3.0 is
        // true.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.EgeszErtek <= o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.EgeszErtek <= o.LebegopontosErtek));
        }

        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LebegopontosErtek <= o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LebegopontosErtek <= o.LebegopontosErtek));
        }

        // Strings are ordered with string.CompareTo, a culture-sensitive comparison in .NET,
        // unlike the ordinal == used for equality. "a" <= "b" is true. Logical values have no
        // ordering branch, so true <= false throws.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_STRING && o.ErtekTipus == Ertek.ERTEK_TIPUS_STRING)
          return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.SzovegErtek.CompareTo(o.SzovegErtek) <= 0));

        throw new KifejezesException(this, "Nem értelmezhető kifejezés.");
      }
    }


    /// <summary>
    /// Operátor operandusainak összegyűjtése.
    /// </summary>
    /// <param name="Reszfak"></param>
    public override void OperandusokBegyujtese(Stack<Token> Reszfak)
    {
      base.OperandusokBegyujtese(Reszfak);
      // Labels are applied after the base call has placed both operands.
      m_Operandus1.m_MagyarazoSzoveg = "Összehasonlítandó a";
      m_Operandus2.m_MagyarazoSzoveg = "Összehasonlítás alapja";
    }
  }



  /// <summary>
  /// Kisebb operátor token.
  /// </summary>
  public class KisebbOperatorToken : BinarisOperatorToken
  {
    /// <summary>
    /// Kisebb operátor token konstruktor.
    /// </summary>
    /// <param name="TokenKezdoPozicio"></param>
    public KisebbOperatorToken(int TokenKezdoPozicio)
    {
      // Strict less-than, priority 2.
      m_TokenTipusa = 1;
      m_Szoveg = "<";
      m_KezdoPozicio = TokenKezdoPozicio;
      m_Prioritas = 2;
    }

    /// <summary>
    /// Operátor kiértékelése.
    /// </summary>
    public override Ertek Erteke
    {
      get
      {
        Ertek e = m_Operandus1.Erteke;
        Ertek o = m_Operandus2.Erteke;

        // Numeric pairs follow the same widening rule as <=, but strictly: 3 < 3.0 is false.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.EgeszErtek < o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.EgeszErtek < o.LebegopontosErtek));
        }

        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LebegopontosErtek < o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LebegopontosErtek < o.LebegopontosErtek));
        }

        // Strings use CompareTo < 0, so equal strings give false. Pairs of logical values are not
        // ordered and end in the exception.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_STRING && o.ErtekTipus == Ertek.ERTEK_TIPUS_STRING)
          return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.SzovegErtek.CompareTo(o.SzovegErtek) < 0));

        throw new KifejezesException(this, "Nem értelmezhető kifejezés.");
      }
    }


    /// <summary>
    /// Operátor operandusainak összegyűjtése.
    /// </summary>
    /// <param name="Reszfak"></param>
    public override void OperandusokBegyujtese(Stack<Token> Reszfak)
    {
      // This operator gets the same two labels as <=, in the same order.
      base.OperandusokBegyujtese(Reszfak);
      m_Operandus1.m_MagyarazoSzoveg = "Összehasonlítandó a";
      m_Operandus2.m_MagyarazoSzoveg = "Összehasonlítás alapja";
    }
  }



  /// <summary>
  /// Nagyobb vagy egyenlő operátor token.
  /// </summary>
  public class NagyobbEgyenloOperatorToken : BinarisOperatorToken
  {
    /// <summary>
    /// Nagyobb vagy egyenlő operátor token konstruktor.
    /// </summary>
    /// <param name="TokenKezdoPozicio"></param>
    public NagyobbEgyenloOperatorToken(int TokenKezdoPozicio)
    {
      // Greater-or-equal, priority 2.
      m_TokenTipusa = 1;
      m_Szoveg = ">=";
      m_KezdoPozicio = TokenKezdoPozicio;
      m_Prioritas = 2;
    }

    /// <summary>
    /// Operátor kiértékelése.
    /// </summary>
    public override Ertek Erteke
    {
      get
      {
        Ertek e = m_Operandus1.Erteke;
        Ertek o = m_Operandus2.Erteke;

        // Numeric comparison with the integer widened to double when mixed, e.g. 4 >= 3.5 is true.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.EgeszErtek >= o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.EgeszErtek >= o.LebegopontosErtek));
        }

        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LebegopontosErtek >= o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LebegopontosErtek >= o.LebegopontosErtek));
        }

        // Strings use CompareTo >= 0 under the same culture-sensitive ordering as the other
        // ordering operators. Logical pairs throw.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_STRING && o.ErtekTipus == Ertek.ERTEK_TIPUS_STRING)
          return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.SzovegErtek.CompareTo(o.SzovegErtek) >= 0));
        
        throw new KifejezesException(this, "Nem értelmezhető kifejezés.");
      }
    }


    /// <summary>
    /// Operátor operandusainak összegyűjtése.
    /// </summary>
    /// <param name="Reszfak"></param>
    public override void OperandusokBegyujtese(Stack<Token> Reszfak)
    {
      // The base call comes first. The labels then describe the first and second operands for this
      // operator.
      base.OperandusokBegyujtese(Reszfak);
      m_Operandus1.m_MagyarazoSzoveg = "Összehasonlítási alap";
      m_Operandus2.m_MagyarazoSzoveg = "Összehasonlítandó";
    }
  }



  /// <summary>
  /// Nagyobb operátor token.
  /// </summary>
  public class NagyobbOperatorToken : BinarisOperatorToken
  {
    /// <summary>
    /// Nagyobb operátor token konstruktor.
    /// </summary>
    /// <param name="TokenKezdoPozicio"></param>
    public NagyobbOperatorToken(int TokenKezdoPozicio)
    {
      // Strict greater-than, priority 2.
      m_TokenTipusa = 1;
      m_Szoveg = ">";
      m_KezdoPozicio = TokenKezdoPozicio;
      m_Prioritas = 2;
    }

    /// <summary>
    /// Operátor kiértékelése.
    /// </summary>
    public override Ertek Erteke
    {
      get
      {
        Ertek e = m_Operandus1.Erteke;
        Ertek o = m_Operandus2.Erteke;

        // Mixed numeric pairs are widened, e.g. 2 > 1.5 is true and 2 > 2.0 is false.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.EgeszErtek > o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.EgeszErtek > o.LebegopontosErtek));
        }

        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
        {
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_EGESZ)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LebegopontosErtek > o.EgeszErtek));
          if (o.ErtekTipus == Ertek.ERTEK_TIPUS_LEBEGOPONTOS)
            return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LebegopontosErtek > o.LebegopontosErtek));
        }

        // Strings use CompareTo > 0, so equal strings give false. Logical values and mixed kinds
        // go to the exception.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_STRING && o.ErtekTipus == Ertek.ERTEK_TIPUS_STRING)
          return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.SzovegErtek.CompareTo(o.SzovegErtek) > 0));

        throw new KifejezesException(this, "Nem értelmezhető kifejezés.");
      }
    }


    /// <summary>
    /// Operátor operandusainak összegyűjtése.
    /// </summary>
    /// <param name="Reszfak"></param>
    public override void OperandusokBegyujtese(Stack<Token> Reszfak)
    {
      // Labels are written after the base call, once the two operand fields have been filled.
      base.OperandusokBegyujtese(Reszfak);
      m_Operandus1.m_MagyarazoSzoveg = "Összehasonlítás alapja";
      m_Operandus2.m_MagyarazoSzoveg = "Összehasonlítandó a";
    }
  }



  /// <summary>
  /// "És" operátor token.
  /// </summary>
  public class EsOperatorToken : BinarisOperatorToken
  {
    /// <summary>
    /// "És" operátor token konstruktor.
    /// </summary>
    /// <param name="TokenKezdoPozicio"></param>
    public EsOperatorToken(int TokenKezdoPozicio)
    {
      // The logical operators share priority 1, the lowest value in this file. This class defines
      // no label override.
      m_TokenTipusa = 1;
      m_Szoveg = "&=";
      m_KezdoPozicio = TokenKezdoPozicio;
      m_Prioritas = 1;
    }

    /// <summary>
    /// Operátor kiértékelése.
    /// </summary>
    public override Ertek Erteke
    {
      get
      {
        // Both sides are evaluated before combining, so unlike C#'s && there is no short-circuit.
        // A right operand that throws still throws when the left side is false.
        Ertek e = m_Operandus1.Erteke;
        Ertek o = m_Operandus2.Erteke;

        // Only two logical values are accepted. Numbers are not treated as truth values, so 1
        // combined with 0 throws.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI && o.ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI)
          return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LogikaiErtek && o.LogikaiErtek));
        
        throw new KifejezesException(this, "Nem értelmezhető kifejezés.");
      }
    }
  }



  /// <summary>
  /// "Vagy" operátor token.
  /// </summary>
  public class VagyOperatorToken : BinarisOperatorToken
  {
    /// <summary>
    /// "Vagy" operátor token konstruktor.
    /// </summary>
    /// <param name="TokenKezdoPozicio"></param>
    public VagyOperatorToken(int TokenKezdoPozicio)
    {
      // Priority 1, the same as the other logical combiners.
      m_TokenTipusa = 1;
      m_Szoveg = "|=";
      m_KezdoPozicio = TokenKezdoPozicio;
      m_Prioritas = 1;
    }

    /// <summary>
    /// Operátor kiértékelése.
    /// </summary>
    public override Ertek Erteke
    {
      get
      {
        // Both operands are read first, so a true left side does not skip evaluating the right
        // side.
        Ertek e = m_Operandus1.Erteke;
        Ertek o = m_Operandus2.Erteke;

        // Logical or over two logical values only; any other kind, including numbers, throws.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI && o.ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI)
          return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LogikaiErtek || o.LogikaiErtek));

        throw new KifejezesException(this, "Nem értelmezhető kifejezés.");
      }
    }
  }



  /// <summary>
  /// Kizáró "vagy" operátor token.
  /// </summary>
  public class KizaroVagyOperatorToken : BinarisOperatorToken
  {
    /// <summary>
    /// Kizáró vagy operátor token konstruktor.
    /// </summary>
    /// <param name="TokenKezdoPozicio"></param>
    public KizaroVagyOperatorToken(int TokenKezdoPozicio)
    {
      // Exclusive or also has priority 1.
      m_TokenTipusa = 1;
      m_Szoveg = "^";
      m_KezdoPozicio = TokenKezdoPozicio;
      m_Prioritas = 1;
    }

    /// <summary>
    /// Operátor kiértékelése.
    /// </summary>
    public override Ertek Erteke
    {
      get
      {
        // Both sides are always evaluated, because exclusive or needs both values anyway.
        Ertek e = m_Operandus1.Erteke;
        Ertek o = m_Operandus2.Erteke;

        // The result is true when exactly one side is true: true ^ false gives true, while true ^
        // true and false ^ false give false.
        if (e.ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI && o.ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI)
          return NodeFeliratCsere(Ertek.UjLogikaiErtek(e.LogikaiErtek ^ o.LogikaiErtek));

        throw new KifejezesException(this, "Nem értelmezhető kifejezés.");
      }
    }
  }
}
