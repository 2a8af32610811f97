/*
 * Manages the web service address kept in the executable's configuration file under
 * applicationSettings, in the AlnoTia.Properties.Settings section. EsisteAppConfig builds that
 * structure with an empty address when no configuration file exists. The AlnotiaDataService
 * property reads the address through the generated settings and writes it back through SetKey.
 * SetKey relies on the section and key that EsisteAppConfig creates, so EsisteAppConfig must run
 * first on a machine without a configuration file.
 */
using System;
using System.Configuration;
using System.Xml;

namespace AlnoTia.WSConfiguration
{
    public class clsWSConfiguration
    {
        /// <summary>
        /// Returns true when the configuration already existed or was created and saved, and false
        /// if any step threw; the exception itself is discarded.
        /// </summary>
        public static Boolean EsisteAppConfig()
        {
            Boolean Lingua = false;
            try
            {
                Configuration prfFileConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                if (!prfFileConfig.HasFile)
                {
                    ConfigurationSectionGroup grpSectionGroup = new ConfigurationSectionGroup();
                    prfFileConfig.SectionGroups.Add("applicationSettings", grpSectionGroup);
                    // Creates the section inside the group; the following line fetches it back
                    // from the group's collection and sets it up there.
                    grpSectionGroup.Sections.Add("AlnoTia.Properties.Settings", new ClientSettingsSection());

                    var prfSection = grpSectionGroup.Sections["AlnoTia.Properties.Settings"];
                    prfSection.SectionInformation.RequirePermission = false;
                    var prfClientSettingsSection = (ClientSettingsSection)prfSection;
                    var newSetting = new SettingElement("AlnoTia_AlnotiaDataService_AlnotiaDataService", SettingsSerializeAs.String);
                    // The setting's value is an XML "value" element with empty text; SetKey later
                    // replaces exactly this inner text.
                    XmlElement blankElement = new XmlDocument().CreateElement("value");
                    blankElement.InnerText = "";
                    newSetting.Value.ValueXml = blankElement;
                    prfClientSettingsSection.Settings.Add(newSetting);

                    // ForceSave makes Save write the section even if the configuration system does
                    // not consider it modified.
                    prfSection.SectionInformation.ForceSave = true;
                    prfFileConfig.Save();
                }
                Lingua = true;
            }
            catch
            {
                Lingua = false;
            }
            return Lingua;
        }

        /// <summary>
        /// Reads through the generated Settings.Default, which holds the value the application
        /// loaded. Writes go straight to the file via SetKey.
        /// </summary>
        public static string AlnotiaDataService
        {
            get
            {
                return (AlnoTia.Properties.Settings.Default.AlnoTia_AlnotiaDataService_AlnotiaDataService);
            }
            set
            {
                SetKey("AlnoTia_AlnotiaDataService_AlnotiaDataService", value);
            }
        }

        /// <summary>
        /// Overwrites the text of one setting in the file and saves it. If the group, section or
        /// key is absent, the chained lookups fail with an exception that is not caught here.
        /// RefreshSection makes later ConfigurationManager reads load the section from disk again.
        /// </summary>
        private static void SetKey(string Key, string Value)
        {
            Configuration prfFileConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var prfSection = prfFileConfig.SectionGroups["applicationSettings"].Sections["AlnoTia.Properties.Settings"];
            var prfClientSettingsSection = (ClientSettingsSection)prfSection;
            prfClientSettingsSection.Settings.Get(Key).Value.ValueXml.InnerText = Value;

            prfSection.SectionInformation.ForceSave = true;
            prfFileConfig.Save();
            ConfigurationManager.RefreshSection("applicationSettings/AlnoTia.Properties.Settings");
        }
    }
}
