namespace Enterprise.Common.Localizing
{
    public static class EnterpriseResourcesStringsResourceProviderHelper
    {
        public static string GetString_Backup_ClaimNotSpam(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ClaimNotSpam");
        }

        public static string GetString_Backup_ClaimNotSpamDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ClaimNotSpamDescription");
        }

        public static string GetString_Backup_SaveObjectToDisk(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SaveObjectToDisk");
        }

        public static string GetString_Backup_SaveObjectToDiskDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SaveObjectToDiskDescription");
        }
    }
}
