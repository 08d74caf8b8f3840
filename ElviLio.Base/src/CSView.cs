namespace ElviLio.Base.Parameters
{
    public static class CSView
    {
        /// <summary>
        /// The values of SViewParameters.strLanguage and SViewDesignerParameters.strLanguage.
        /// </summary>
        public static class Language
        {
            public const int EN = 1;
        }
    }
}
