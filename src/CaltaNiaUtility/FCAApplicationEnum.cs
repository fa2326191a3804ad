using System;

namespace CaltaNiaUtility
{
    /// <summary>
    /// Ties a document-setup attribute to the enum its stored value belongs to.
    /// </summary>
    public static class FCAApplicationEnum
    {
        /// <summary>
        /// The enum named after the attribute (LANRERIA… or FCA… and the attribute's name), or
        /// null when the attribute holds a plain value.
        /// </summary>
        public static Type GetDocumentSetupAttributeValueEnumType(LANRERIADocumentSetupType documentSetupType)
        {
            foreach (string prefix in new[] { "LANRERIA", "FCA" })
            {
                Type type = typeof(FCAApplicationEnum).Assembly.GetType("CaltaNiaUtility." + prefix + documentSetupType);
                if (type != null && type.IsEnum)
                    return type;
            }
            return null;
        }
    }
}
