/*
 * Collects fixed interface texts as public string constants that callers reference by name.
 */
namespace kontirdotnet
{
    // A felhasznalok lap (Felhasználók, jogkörök) feliratai és üzenetei.
    public static class AppStrings
    {
        /// <summary>
        /// C# const values are copied into the calling code at compile time, so after a change,
        /// every assembly that uses them must be rebuilt.
        /// </summary>
        public const string UI_NewGroup = "Új felhasználó";
        public const string UI_UpdateGroup = "Felhasználó módosítása";
        public const string UI_Delete = "Biztosan törli a kijelölt tételt?";
        public const string UI_Question = "Kérdés";
        public const string UI_Nocanbedel = "Nem törölhető, mert használatban van!";
        public const string UI_Success = "Mentés rendben";
        public const string UI_UserRights = " jogai";
        public const string UI_NewUserRights = "Új jogkör";
        public const string UI_UpdateUserRights = "Jogkör módosítása";
        public const string UI_UpdateUserRightsV2 = "Jogkör jogainak módosítása";
        public const string Err_UnknownError = "Ismeretlen hiba történt!";
        public const string Err_RightsSaveError = "Nem sikerült a jogok mentése!";
    }
}
