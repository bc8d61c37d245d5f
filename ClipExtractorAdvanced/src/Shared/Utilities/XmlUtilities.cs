/*
 * Reads and writes one DefaultSettings object as XML through XmlSerializer, always at the same
 * per-user path: the application-data folder, then a ClipExtractorAdvanced subfolder, then
 * DefaultSettings.xml.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ClipExtractor.Shared.Utilities
{
    /// <summary>
    /// Keeps the DefaultSettings in an XML file in the user's application-data folder.
    /// </summary>
    public static class XmlUtilities
    {
        private static string SettingsFile
        {
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ClipExtractorAdvanced"), "DefaultSettings.xml"); }
        }

        /// <summary>
        /// Null while no settings were saved.
        /// </summary>
        public static DefaultSettings GetDefaultSettings()
        {
            // A missing file is the only case that returns null; a file that is present but can't
            // be read as DefaultSettings makes Deserialize throw instead.
            if (!File.Exists(SettingsFile))
                return null;

            using (FileStream stream = File.OpenRead(SettingsFile))
            {
                return (DefaultSettings)new XmlSerializer(typeof(DefaultSettings)).Deserialize(stream);
            }
        }

        public static void SaveDefaultSettings(DefaultSettings settings)
        {
            // Creates the subfolder on the first save; File.Create then replaces any earlier file
            // whole rather than appending to it.
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            using (FileStream stream = File.Create(SettingsFile))
            {
                new XmlSerializer(typeof(DefaultSettings)).Serialize(stream, settings);
            }
        }
    }
}
