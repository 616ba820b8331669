namespace ValroNia.Modules.Utilities
{
    public static class DORTETEC
    {
        // option columns of the county list (BrilelinFieldOptions option1, option2) - see OverallLandingPage
        public static class CountyFields
        {
            public const int OtherCounty = 1;
            public const int OtherCountyMessage = 2;
        }
    }
}
