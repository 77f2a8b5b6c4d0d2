/*
 * Stores a ConfigItem as JSON in Config.json under the machine-wide application data folder. The
 * constructor creates that folder if needed and fixes the file path that LoadConfig and SaveConfig
 * then use. Both methods wrap any failure in a new Exception that carries the original message.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;

namespace ServiceRestarter.Config
{
    public class ConfigManager
    {
        public static string sConfigFileName = "Config.json";
	    public string sConfigPath = "";
	    private static string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\ServiceRestarter\\Config";

        public ConfigManager()
	    {
		    if(!Directory.Exists(folderPath))
		    {
			    Directory.CreateDirectory(folderPath);
		    }

		    sConfigPath = Path.Combine(folderPath, sConfigFileName);
	    }

	    public ConfigItem LoadConfig()
        {
            ConfigItem config = null;
		
		    try
		    {
			    if(!File.Exists(sConfigPath))
			    {
				    // Returns null rather than defaults when no file exists, so callers must
				    // handle null.
				    return null;
			    }
			    else
			    {
                    string input = "";

                    using (StreamReader sr = new StreamReader(sConfigPath, Encoding.UTF8))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Lines are joined without their breaks, which JSON parsing tolerates
                            // as whitespace between tokens.
                            input += line;
                        }
                    }

                    // Properties absent from the file keep the ConfigItem constructor defaults,
                    // such as the 03:00 restart time.
                    config = JsonConvert.DeserializeObject<ConfigItem>(input);
			    }
		    }
		    catch (Exception e)
		    {
			    throw new Exception("Couldn't load the configuration file. " + e.Message, e);
		    }

		    return config;
	    }

        public bool SaveConfig(ConfigItem config)
	    {
		    try
		    {           
			    string serialized = JsonConvert.SerializeObject(config);

			    if(File.Exists(sConfigPath))
			    {
				    // If the write below then fails, no file remains and the next LoadConfig
				    // returns null.
				    File.Delete(sConfigPath);
			    }

                using (TextWriter writer = File.CreateText(sConfigPath))
			    {
				    writer.Write(serialized);
			    }
			
			    return true;
		    }
		    catch(Exception e)
		    {
                throw new Exception("Couldn't write the config to file. " + e.Message, e);
		    }
	    }

    }
}
