/*
 * Loads device configuration objects from XML files in the ModelMotion folder under
 * PathHelper.G_ConfigurePath, one file per type in Types, and keeps them in two static stores: a
 * flat list behind PO2BOpen and POGroup2BOpen, keyed by model subfolder. Four of the five ReOpen
 * overloads read or receive objects, merge them into a store with POComparer, then pass the result
 * to DeviceManagement, calling CheckDevice before Initialize. A separate table, loaded lazily from
 * the SettingTypes files, holds per-device settings; the Get...SettingPO extensions find or add
 * entries there and SaveSetting writes it back.
 */
using ZalmeFen.DeviceShared.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZalmeFen.Device.Drivers
{
    public static class ModelTypeNames
    {
        //已启用PO列表：仅限于加载到内存中的PO
        private static List<PersistenceObject> po2BOpen = new List<PersistenceObject>();
        //已启用PO列表：仅限于加载到内存中的PO
        public static List<PersistenceObject> PO2BOpen
        {
            get
            {
                // An empty list counts as not loaded, so if no configuration file yields any
                // object, every read of PO2BOpen rereads the files from disk.
                if (po2BOpen == null || po2BOpen.Count == 0) ReOpen();
                return po2BOpen;
            }
        }

        /// <summary>
        /// 按模型路径分组的已启用PO集合
        /// </summary>
        public static Dictionary<string, List<PersistenceObject>> POGroup2BOpen = new Dictionary<string, List<PersistenceObject>>();
        

        /// <summary>
        /// 硬件类型名称数组
        /// </summary>
        public static Type[] Types = new[]
        {
            typeof(CameraPO),
            typeof(LightPO),
            typeof(AxisCardPO),
            typeof(PlcIOsPO),
            typeof(PowerMeterPO),
            typeof(LaserPO),
            typeof(ElectricalPO),
            typeof(DiastimeterPO),
            typeof(SlitPO),
            typeof(PowerPO),
            typeof(BarcodeScannerPO),
            typeof(ScanCardPO),
            typeof(ImageCardPO),
            typeof(HexapodPO),
            typeof(RangeFinderPO),
            typeof(WaterCoolerPO),
            typeof(HeaterPO),
            typeof(ThCalcPO),
            typeof(ParticalCountPO),
            typeof(UvLedPO),
            typeof(ElectricEnergyMeterPO),
            typeof(LightMeterPO),
            typeof(CardReaderPO),
            typeof(PatternGeneratorPO),
            typeof(SR3DPO),
            typeof(FFUPO),
            typeof(DustCollectorPO),
            typeof(SpectroMeterPO),
            typeof(ModbusPO),
            typeof(GeneralDevicePO),
            typeof(ZalmeFen.DeviceShared.Persistence.UPSPowerPO),
            typeof(AutoFocusPO),
            typeof(WaferTransferRobotPO),
            typeof(RobotPO)
        };



        /// <summary>
        /// Rebuilds the flat list from scratch: each type's file at
        /// ModelMotion\&lt;TypeName&gt;.xml is read if it exists, files that yield null or no
        /// objects are skipped, ConfigPath is not stamped, and nothing is passed to
        /// DeviceManagement.
        /// </summary>
        public static void ReOpen()
        {
            LogExtesion.InfoLogStackTrace("加载硬件文档","DeviceCore");
            // The old list is replaced rather than cleared, so a caller still holding the previous
            // list keeps its contents.
            po2BOpen = new List<PersistenceObject>();
            foreach (Type poType in Types)
            {
                string path = Path.Combine(PathHelper.G_ConfigurePath, DeviceConfigDir, poType.Name + ".xml");
                if (!File.Exists(path))
                {
                    continue;
                }

                var pos = SerializeUnit<List<PersistenceObject>>.Read_Base(Types, path);

                if (pos == null || pos.Count == 0) continue;
                
                po2BOpen.AddRange(pos);
                LogExtesion.InfoLogStackTrace("加载"+path , "DeviceCore");
            }
        }
        /// <summary>
        /// Reads the same files as ReOpen() but merges into the existing list instead of replacing
        /// it, then initializes devices with a copy of the result; it returns true even when no
        /// file was found.
        /// </summary>
        public static bool ReOpen(out List<PersistenceObject> retList)
        {
            var pos2BOpen = new List<PersistenceObject>();
            foreach (Type poType in Types)
            {
                string path = Path.Combine(PathHelper.G_ConfigurePath, DeviceConfigDir, poType.Name + ".xml");
                if (!File.Exists(path))
                {
                    continue;
                }

                var pos = SerializeUnit<List<PersistenceObject>>.Read_Base(Types, path);

                if (pos == null || pos.Count == 0) continue;

                // Stamping ConfigPath with the file name keeps objects from different files
                // distinct under POComparer even when they share a CategoryName.
                pos.ForEach(p => p.ConfigPath = poType.Name + ".xml");

                pos2BOpen.AddRange(pos);
            }

            // Union keeps the first of any equal pair, so an object already in the list wins over
            // a freshly read one with the same CategoryName and ConfigPath; e.g. an existing
            // camera "Cam1" from CameraPO.xml stays and the re-read copy is dropped, keeping edits
            // made in memory.
            po2BOpen = po2BOpen.Union(pos2BOpen, new POComparer()).ToList();
            // retList is a separate list, so callers adding to or removing from it do not change
            // the shared store.
            retList = new List<PersistenceObject>(po2BOpen);
            // CheckDevice runs before Initialize on every ReOpen path that calls DeviceManagement.
            DeviceManagement.GetInstance().CheckDevice();
            DeviceManagement.GetInstance().Initialize(retList);
            return true;
        }
        /// <summary>
        /// Merges caller-supplied objects into the flat list; a null or empty list returns false
        /// before anything changes. Unlike the file-based overloads, Initialize receives the shared
        /// list itself, not a copy.
        /// </summary>
        public static bool ReOpen(List<PersistenceObject> poList)
        {
            List<PersistenceObject> pos2BOpen = new List<PersistenceObject>();
            if (poList == null || poList.Count == 0) return false;
            pos2BOpen.AddRange(poList);
            po2BOpen = po2BOpen.Union(pos2BOpen, new POComparer()).ToList();
            DeviceManagement.GetInstance().CheckDevice();
            DeviceManagement.GetInstance().Initialize(po2BOpen);
            return true;
        }

        /// <summary>
        /// Works like the list overload for a single object; an equal entry already present keeps
        /// its place and this one is dropped, but devices are still initialized with the whole
        /// list.
        /// </summary>
        public static bool ReOpen(PersistenceObject po)
        {
            List<PersistenceObject> pos2BOpen = new List<PersistenceObject>();
            pos2BOpen.Add(po);
            po2BOpen = po2BOpen.Union(pos2BOpen, new POComparer()).ToList();
            DeviceManagement.GetInstance().CheckDevice();
            DeviceManagement.GetInstance().Initialize(po2BOpen);
            return true;
        }

        /// <summary>
        /// Folder name under PathHelper.G_ConfigurePath that holds every configuration file read
        /// here.
        /// </summary>
        internal static string DeviceConfigDir = "ModelMotion";

        /// <summary>
        /// Loads one model's subfolder into POGroup2BOpen[modelPath] instead of the flat list; a
        /// missing folder returns false with retList left null.
        /// </summary>
        public static bool ReOpen(string modelPath, out List<PersistenceObject> retList)
        {
            retList = null;
            string modelDir = Path.Combine(PathHelper.G_ConfigurePath, DeviceConfigDir, modelPath);
            if (!Directory.Exists(modelDir))
            {
                return false;
            }
            var pos2BOpen = new List<PersistenceObject>();
            foreach (Type poType in Types)
            {
                string path = Path.Combine(modelDir, poType.Name + ".xml");
                if (!File.Exists(path))
                {
                    continue;
                }

                var pos = SerializeUnit<List<PersistenceObject>>.Read_Base(Types, path);

                if (pos == null || pos.Count == 0) continue;

                // ConfigPath becomes relative to the ModelMotion folder, e.g. modelPath "A" and
                // CameraPO give A\CameraPO.xml, which GetPath(type, modelPath) maps back to the
                // full path.
                pos.ForEach(p => p.ConfigPath = System.IO.Path.Combine(modelPath, poType.Name + ".xml"));

                pos2BOpen.AddRange(pos);
            }
            // A model read a second time is merged with its earlier entries, earlier ones winning;
            // a first read stores the new list directly.
            if (POGroup2BOpen.ContainsKey(modelPath))
            {
                POGroup2BOpen[modelPath] = POGroup2BOpen[modelPath].Union(pos2BOpen, new POComparer()).ToList();
            }
            else
            {
                POGroup2BOpen[modelPath] = pos2BOpen;
            }
            retList = new List<PersistenceObject>(POGroup2BOpen[modelPath]);
            DeviceManagement.GetInstance().CheckDevice();
            DeviceManagement.GetInstance().Initialize(retList);
            return true;
        }

        /// <summary>
        /// Two objects match when both CategoryName and ConfigPath are equal; hashing on
        /// CategoryName alone stays consistent with that, since matching objects share it.
        /// CategoryName must not be null, because its hash code is taken.
        /// </summary>
        private sealed class POComparer : IEqualityComparer<PersistenceObject>
        {
            public bool Equals(PersistenceObject x, PersistenceObject y)
            {
                if (x.CategoryName == y.CategoryName && x.ConfigPath == y.ConfigPath)
                    return true;
                else
                    return false;
            }
            public int GetHashCode(PersistenceObject obj)
            {
                return obj.CategoryName.GetHashCode();
            }
        }

        //硬件配置表
        private static Dictionary<Type, List<PersistenceObject>> BaseSettingItems
        {
            // Built on first access from the SettingTypes files and cached; nothing here resets
            // the cache, so later changes to those files are not reread.
            get
            {
                if (_hardwareBseListSetting == null)
                {
                    _hardwareBseListSetting = new Dictionary<Type, List<PersistenceObject>>();
                    foreach (var poType in SettingTypes)
                    {
                        string path = Path.Combine(PathHelper.G_ConfigurePath, DeviceConfigDir, poType.Name + ".xml");
                        if (!File.Exists(path))
                        {
                            continue;
                        }

                        var pos = SerializeUnit<List<PersistenceObject>>.Read_Base(SettingTypes, path);

                        if (pos == null || pos.Count == 0) continue;

                        // Each type's list is stored as read; the Get...SettingPO methods later
                        // add to these same lists.
                        _hardwareBseListSetting.Add(poType, pos);
                    }
                }
                return _hardwareBseListSetting;
            }
        }

        /// <summary>
        ///硬件配置集合
        /// </summary>
        private static Dictionary<Type, List<PersistenceObject>> _hardwareBseListSetting = null;

        /// <summary>
        /// 硬件类型配置数组
        /// </summary>
        public static Type[] SettingTypes = new[]
        {
            typeof(CameraSettingPO),
            typeof(AxisMoveParaPO),
            typeof(LightSettingPO),
        };

        /// <summary>
        /// Appends every object read from the given file straight to the flat list, with no
        /// POComparer merge, no ConfigPath stamping and no device initialization; returns false
        /// when the file yields nothing.
        /// </summary>
        public static bool AddItem(string fileName)
        {
            var pos = SerializeUnit<List<PersistenceObject>>.Read_Base(Types, fileName);
            if (pos == null || pos.Count == 0) return false;
            po2BOpen.AddRange(pos);
            return true;
        }

        public static string GetPath(Type poType)
        {
            return System.IO.Path.Combine(PathHelper.G_ConfigurePath, DeviceConfigDir, poType.Name + ".xml");
        }

        public static string GetPath(Type poType, string modelPath)
        {
            return System.IO.Path.Combine(PathHelper.G_ConfigurePath, DeviceConfigDir, modelPath, poType.Name + ".xml");
        }
        // 相机配置参数扩展 
        public static CameraSettingPO GetCameraSettingPO(this CameraPO camera)
        {
            // Finds the settings entry whose ID equals the camera's ID, creating one with Exposure
            // 0 and Gain 0 when none exists. New entries go into the cached table, so the returned
            // object is the one SaveSetting writes and changes to it are kept on the next save.
            var baseSettingItems = BaseSettingItems;
            if (!baseSettingItems.ContainsKey(typeof(CameraSettingPO)))
            {
                //没有这个文档，创建一个新的document
                CameraSettingPO cameraSetting = new CameraSettingPO()
                {
                    ID = camera.ID,
                    Exposure = 0,
                    Gain = 0
                };

                // When no CameraSettingPO file was loaded, the type gets a new list holding just
                // this entry.
                baseSettingItems.Add(typeof(CameraSettingPO), new List<PersistenceObject>() { cameraSetting });
                return cameraSetting;
            }
            var basecameraSettings = baseSettingItems[typeof(CameraSettingPO)].Cast<CameraSettingPO>().ToList();
            var cameraSetting0 = basecameraSettings.Find(w => w.ID == camera.ID);
            if (cameraSetting0 == null)
            {
                CameraSettingPO cameraSetting = new CameraSettingPO()
                {
                    ID = camera.ID,
                    Exposure = 0,
                    Gain = 0
                };
                baseSettingItems[typeof(CameraSettingPO)].Add(cameraSetting);
                return cameraSetting;
            }
            else
                return cameraSetting0;
        }

        // 字轴配置参数扩展 
        public static AxisMoveParaPO GetCardSettingPO(this AxisCardParaPO card)
        {
            // An axis setting matches only when ID, AxisNum and card number all agree; e.g. an
            // axis with AxisCardNum 0 and AxisNum 2 is not matched by a stored entry with CardNum
            // 1 and AxisNum 2 even if the IDs are equal, so a new entry is added.
            var baseSettingItems = BaseSettingItems;
            if (!baseSettingItems.ContainsKey(typeof(AxisMoveParaPO)))
            {
                //没有这个文档，创建一个新的document
                AxisMoveParaPO cardSetting = new AxisMoveParaPO()
                {
                    ID = card.ID,
                    AxisNum = card.AxisNum,
                    CardNum = card.AxisCardNum,
                };

                baseSettingItems.Add(typeof(AxisMoveParaPO), new List<PersistenceObject>() { cardSetting });
                return cardSetting;
            }
            var basecardSettings = baseSettingItems[typeof(AxisMoveParaPO)].Cast<AxisMoveParaPO>().ToList();
            var cardSetting0 = basecardSettings.Find(w => w.ID == card.ID && w.AxisNum == card.AxisNum && w.CardNum == card.AxisCardNum);
            if (cardSetting0 == null)
            {
                AxisMoveParaPO cardSetting = new AxisMoveParaPO()
                {
                    ID = card.ID,
                    AxisNum = card.AxisNum,
                    CardNum = card.AxisCardNum,
                };
                baseSettingItems[typeof(AxisMoveParaPO)].Add(cardSetting);
                return cardSetting;
            }
            else
                return cardSetting0;
        }

        //灯光配置参数扩展 
        public static LightSettingPO GetLightSettingPO(this LightPara light)
        {
            // Works like the camera lookup, matching on the LightPara's ID and creating entries
            // with Intensity 0.
            var baseSettingItems = BaseSettingItems;
            if (!baseSettingItems.ContainsKey(typeof(LightSettingPO)))
            {
                //没有这个文档，创建一个新的document
                LightSettingPO lightPara = new LightSettingPO()
                {
                    ID = light.ID,
                    Intensity = 0,
                };

                baseSettingItems.Add(typeof(LightSettingPO), new List<PersistenceObject>() { lightPara });
                return lightPara;
            }
            var baseLightParas = baseSettingItems[typeof(LightSettingPO)].Cast<LightSettingPO>().ToList();
            var lightPara0 = baseLightParas.Find(w => w.ID == light.ID);
            if (lightPara0 == null)
            {
                LightSettingPO lightPara = new LightSettingPO()
                {
                    ID = light.ID,
                    Intensity = 0,
                };
                baseSettingItems[typeof(LightSettingPO)].Add(lightPara);
                return lightPara;
            }
            else
                return lightPara0;
        }

        /// <summary>
        /// Writes each cached settings list to &lt;TypeName&gt;.xml under
        /// PathHelper.G_MotionConfigurePath, creating that folder if needed; does nothing while the
        /// table is unbuilt or empty, which holds until a Get...SettingPO call has loaded it.
        /// </summary>
        public static void SaveSetting()
        {
            if (_hardwareBseListSetting == null || _hardwareBseListSetting.Count == 0) return;
            if (!Directory.Exists(PathHelper.G_MotionConfigurePath))
                Directory.CreateDirectory(PathHelper.G_MotionConfigurePath);
            foreach (var item in _hardwareBseListSetting)
            {
                SerializeUnit<List<PersistenceObject>>.Save_Base(SettingTypes, item.Value, System.IO.Path.Combine(PathHelper.G_MotionConfigurePath, item.Key.Name + ".xml"));
            }
        }
    }
}
