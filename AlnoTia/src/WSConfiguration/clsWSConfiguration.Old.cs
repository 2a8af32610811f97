using System;
using System.Configuration;
using System.Xml;
using System.Configuration.Internal;
using System.Configuration.Provider;

namespace AlnoTia.WSConfiguration
{
    public class clsWSConfiguration
    {

        /// <summary>
        /// Returns true when the exe config file already exists or was created and saved here,
        /// false if any step throws. An existing file is left untouched, even if it lacks the
        /// data-service setting.
        /// </summary>
        public static bool EsisteAppConfig()
        {
            bool ok = false;
            try
            {
                // Recupera la configurazione parziale dell'applicazione.
                System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

                // Nuovo SectionGroup
                if (!config.HasFile)
                {
                    ConfigurationSectionGroup sectionGroup = new ConfigurationSectionGroup();

                    // Create a SectionGroup and add it
                    config.SectionGroups.Add("applicationSettings", sectionGroup);
                    // Create the settings section
                    sectionGroup.Sections.Add("AlnoTia.Properties.Settings", new ClientSettingsSection());
                    // Get the settings section
                    ConfigurationSection section = sectionGroup.Sections["AlnoTia.Properties.Settings"];
                    // Lets the section be read without the configuration permission check.
                    section.SectionInformation.RequirePermission = false;
                    ClientSettingsSection sectionClientSettings = (ClientSettingsSection)section;

                    // The key must match the one SetKey looks up and the Settings property reads,
                    // or later updates find no element.
                    SettingElement settingElement = new SettingElement(
                            "AlnoTia_AlnotiaDataService_AlnotiaDataService", SettingsSerializeAs.String);
                    XmlElement valueElement =
                            new XmlDocument().CreateElement("value");
                    // The address starts empty, so it must be set through AlnotiaDataService
                    // before the data service is usable.
                    valueElement.InnerText = "";
                    settingElement.Value.ValueXml = valueElement;
                    sectionClientSettings.Settings.Add(settingElement);


                    // Without ForceSave the newly built section may be skipped on Save.
                    section.SectionInformation.ForceSave = true;

                    config.Save();
                    // Save the configuration file. and effective for the next run of your application.
                }
                ok = true;
            }
            catch
            {
                ok = false;
            }
            return ok;
        }

        /// <summary>
        /// Reads the cached Settings.Default value; a write goes through SetKey to the file.
        /// </summary>
        public static string AlnotiaDataService
        {
            get
            {
                return AlnoTia.Properties.Settings.Default.AlnoTia_AlnotiaDataService_AlnotiaDataService;
            }

            set
            {
             
                SetKey("AlnoTia_AlnotiaDataService_AlnotiaDataService", value);
                
            }


           
        }

        /// <summary>
        /// Assumes the applicationSettings group, the section and the key all exist, as
        /// EsisteAppConfig creates them; otherwise a null dereference throws here. The change is
        /// saved to the exe config file and the group is refreshed so ConfigurationManager rereads
        /// it.
        /// </summary>
        private static void SetKey(string Key, string Value)
        {

            System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Recupera il sectiongroup di nome applicationSettings.
            ConfigurationSectionGroup  settingGroup  = config.SectionGroups["applicationSettings"];
            ConfigurationSection section = settingGroup.Sections["AlnoTia.Properties.Settings"];
            ClientSettingsSection sectionClientSettings = (ClientSettingsSection)section;


            SettingElement settingElem = sectionClientSettings.Settings.Get(Key);
            // Set the value for the application setting.
            settingElem.Value.ValueXml.InnerText = Value;
            section.SectionInformation.ForceSave = true;

            // Save the configuration file. and effective for the next run of your application.
            config.Save();

            // Force a reload of the changed section.
            // This makes the new values available for reading.
            System.Configuration.ConfigurationManager.RefreshSection("applicationSettings");
        }

    }
}
