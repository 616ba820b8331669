/*
 * Procedure numbers sent to the server; BrilelinGetDataProc casts a member to int, so Docs is sent
 * as 7 and Email as 9000.
 */
namespace Enums
{
    public enum StoredProcedure
    {
        LandingPageData = 1,
        AppData = 2,
        ScreenGen = 3,
        GetApp = 4,
        Needs = 5,
        SaveChk = 6,
        Docs = 7,
        AddImage = 8,
        UpdateDocsImage=9,
        GetImages=10,
        DontHaveDocs = 11,
        Email = 9000,
        Pepper = 1010,
    }
}
