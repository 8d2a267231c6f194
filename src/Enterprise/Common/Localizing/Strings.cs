/*
 * Returns localized strings, one static accessor per resource key. Each accessor asks the
 * IResourceProvider it is given for one fixed key and casts the result to string. The key is
 * always the method's own name. Renaming a method without renaming the matching resource entry, or
 * the reverse, breaks the lookup for that accessor only, and nothing flags it when the code
 * compiles. No state is kept between calls, so which culture is used and how the lookup is done
 * are decided entirely by the provider passed in on each call.
 */
namespace Enterprise.Common.Localizing
{
    public static class Strings
    {
        /// <summary>
        /// The cast is a plain reference cast. If the provider returns null, the accessor returns
        /// null. If it returns a non-string resource, InvalidCastException is thrown here rather
        /// than later in the caller. The same holds for every accessor in this class.
        /// </summary>
        public static string Backup_Cc(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Cc");
        }

        public static string Backup_ClusterName(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ClusterName");
        }

        public static string Backup_EngineDatabaseCreationTime(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_EngineDatabaseCreationTime");
        }

        public static string Backup_Filter_Size(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Filter_Size");
        }

        public static string Backup_From(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_From");
        }

        public static string Backup_IncorrectNumberValue(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_IncorrectNumberValue");
        }

        public static string Backup_MessageId(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_MessageId");
        }

        public static string Backup_ObjectName(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ObjectName");
        }

        public static string Backup_ObjectType(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ObjectType");
        }

        public static string Backup_Path(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Path");
        }

        public static string Backup_SenderTypeCaption(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SenderTypeCaption");
        }

        public static string Backup_ServerHostName(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ServerHostName");
        }

        public static string Backup_Source_Title(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Source_Title");
        }

        public static string Backup_Subject(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Subject");
        }

        public static string Backup_Threat(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Threat");
        }

        public static string Backup_TimeReceived(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_TimeReceived");
        }

        public static string Backup_TimeSent(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_TimeSent");
        }

        public static string Backup_To(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_To");
        }

        public static string Backup_Type(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Type");
        }

        public static string Backup_Verdict(IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Verdict");
        }
    }
}
