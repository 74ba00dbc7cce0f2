namespace ZalviRex.Project.Common
{
    public static class ZalvirexConstants
    {
        /// <summary>
        /// Sign-in validation text of an approved sign-in.
        /// </summary>
        public const string ZalvirexApproved = "Approved";
    }
}
