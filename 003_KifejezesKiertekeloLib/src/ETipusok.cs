namespace KifejezesKiertekeloLib
{
// A Token.TOKEN_TIPUS_* értékek nevei; a hívók int TokenTipusa-val vetik össze és int-be adják, ezért int konstansok.
// A nevek a KifejezesKiertekelo.SzintaktikaEllenorzes ágaiból: Valaszto-t értékként teszi a részfák közé,
// ZaroZarojel a paraméterelválasztó (a nyitó zárójelig gyűjt), KovetoZarojel a csukó zárójel.
public static class ETokenTipus
{
	public const int Operator = Token.TOKEN_TIPUS_OPERATOR;
	public const int Funkcio = Token.TOKEN_TIPUS_FUNKCIO;
	public const int Ertek = Token.TOKEN_TIPUS_ERTEK;
	public const int NyitoZarojel = Token.TOKEN_TIPUS_NYITO_ZAROJEL;
	public const int KovetoZarojel = Token.TOKEN_TIPUS_CSUKO_ZAROJEL;
	public const int ZaroZarojel = Token.TOKEN_TIPUS_OPERANDUS_SZEPARATOR;
	public const int Valaszto = Token.TOKEN_TIPUS_SPECIALIS_ERTEK;
}

// Az Ertek.ERTEK_TIPUS_* értékek nevei, az Ertek.ErtekTipus int-tel összevetve.
public static class EErtekTipus
{
	public const int SzovegErtek = Ertek.ERTEK_TIPUS_STRING;
	public const int EgeszErtek = Ertek.ERTEK_TIPUS_EGESZ;
	public const int LebegopontosErtek = Ertek.ERTEK_TIPUS_LEBEGOPONTOS;
	public const int LogikaiErtek = Ertek.ERTEK_TIPUS_LOGIKAI;
}
}
