/*
 * Works out the application's data root once and builds configuration folder paths under it.
 * RootPath comes from the LocalDataPath app setting in the executable's config file when that
 * setting is present, and otherwise from the application base directory. The other two getters
 * join it with fixed folder names on every read.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace ZalmeFen.Device
{
    public class PathHelper
    {
        /// <summary>
        /// Lazy runs the lookup only on the first read, in its default thread-safe mode, so config
        /// edits made later are not seen in this process.
        /// </summary>
        static Lazy<string> rootPath = new Lazy<string>(() =>
        {
            System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            AppSettingsSection appSettings = (AppSettingsSection)config.GetSection("appSettings");

            List<string> AllKeys = appSettings.Settings.AllKeys.ToList();

            // Checking AllKeys first means Value is only read for a key that exists. A key that is
            // present but has a null value also falls back to the base directory.
            if (AllKeys.Contains("LocalDataPath"))
            {
                var cfgValue = appSettings.Settings["LocalDataPath"].Value;
                if (cfgValue != null)
                    return Convert.ToString(cfgValue);
            }
            return AppDomain.CurrentDomain.BaseDirectory;
        });


        public static string RootPath
        {
            get { return rootPath.Value; }
        }



        static string  _G_MotionConfigurePath;

        static string _G_ConfigurePath;

        public static string G_ConfigurePath
        {
            get 
            {
                // Rebuilt on every read; for example, a root of C:\Data gives
                // C:\Data\Configuration.
                _G_ConfigurePath = Path.Combine(RootPath, "Configuration");
                return _G_ConfigurePath; 

            }
            set { _G_ConfigurePath = value; }
        }

        public static string G_MotionConfigurePath
        {
            get
            {
                // Built on G_ConfigurePath, so a root of C:\Data gives
                // C:\Data\Configuration\ModelMotion.
                _G_MotionConfigurePath = Path.Combine(G_ConfigurePath, "ModelMotion");
                return _G_MotionConfigurePath;
            }

            set { _G_MotionConfigurePath = value; }
        }

    }
}
