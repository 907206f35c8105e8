/*
 * Keeps one shared device manager for the process. It reads a Demo flag from appSettings, picks
 * out the configured persistence objects that still need a driver, and uses MEF to load
 * IDeviceFactory parts from matching driver folders. CheckDevice fills Devices2BOpen from
 * ModelTypeNames.PO2BOpen. The parameterless Initialize then matches folders against that list, so
 * CheckDevice must run first. GetDeviceFactory runs both steps on first use while DeviceFactories
 * is still null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device
{
	/// <summary>
	/// 设备生产工厂
	/// </summary>
	public class DeviceManagement : IDeviceManager, IDeviceList
	{
		/// <summary>
		/// 是否为模拟
		/// </summary>
		public bool IsDemo { get; private set; } = false;

		/// <summary>
		/// 需连接设备列表
		/// </summary>
		private List<PersistenceObject> Devices2BOpen;

		/// <summary>
		/// 单例类，静态创建使用Lazy
		/// </summary>
		private static readonly Lazy<DeviceManagement> _deviceManagement = new Lazy<DeviceManagement>(() =>
		{
			// The private constructor runs here on the first GetInstance call; Lazy's default mode
			// makes that creation thread-safe, so every caller shares one instance.
			var instance = new DeviceManagement();

			return instance;
		});

		/// <summary>
		/// 接口实例
		/// </summary>
		[ImportMany]
		public List<IDeviceFactory> DeviceFactories { get; set; }

		/// <summary>
		///  驱动集合
		/// </summary>
		Dictionary<PersistenceObject, IMwDevice> _drivers = new Dictionary<PersistenceObject, IMwDevice>();

		/// <summary>
		/// 初始化
		/// </summary>
		private DeviceManagement()
		{
			var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			var appSection = (AppSettingsSection)config.GetSection("appSettings");

			// Demo stays false when the key is absent; any value other than "true" or "false" text
			// makes Convert.ToBoolean throw a FormatException.
			if (appSection.Settings.AllKeys.ToList().Contains("Demo"))
			{
				var temp = appSection.Settings["Demo"].Value;
				if (temp != null) this.IsDemo = Convert.ToBoolean(temp);
			}
		}

		/// <summary>
		/// 获取对象单例
		/// </summary>
		/// <returns></returns>
		public static DeviceManagement GetInstance()
		{
			return _deviceManagement.Value;
		}

		/// <summary>
		/// 首先执行，通过配置显示需要打开的设备
		/// </summary>
		public void CheckDevice()
		{
			if (ModelTypeNames.PO2BOpen == null || ModelTypeNames.PO2BOpen.Count == 0)
			{
				this.Devices2BOpen = new List<PersistenceObject>();
			}
			else
			{
				// Entries with no CategoryName, or already keyed in _drivers, are dropped, so
				// running CheckDevice again lists only devices still to be opened.
				this.Devices2BOpen = ModelTypeNames.PO2BOpen.Where(item => !string.IsNullOrEmpty(item.CategoryName)
				&& !this._drivers.ContainsKey(item)).ToList();
			}
		}

		/// <summary>
		/// 初始化工厂 驱动 不再需要传入持久化对象
		/// </summary>
		public void Initialize()
		{
			AggregateCatalog catalog = new AggregateCatalog();
			catalog.Catalogs.Add(new AssemblyCatalog(Assembly.GetExecutingAssembly()));

			// The relative path resolves against the current directory, and only folders two
			// levels down are examined, as in DeviceMoudles/<group>/<driver>.
			var drictory = new DirectoryInfo("DeviceMoudles");
			var list = drictory.GetDirectories();

			foreach (var item in list)
			{
				var dictList = item.GetDirectories();
				// A driver folder is kept when its lower-cased name contains the lower-cased
				// GetEnum text of any listed device type. For example, a type text "Camera"
				// matches a folder named "MyCameraDriver" but not one named "Motion".
				foreach (var ddd in dictList)
				{
					//先找工厂
					if (this.Devices2BOpen.FirstOrDefault(p => ddd.Name.ToLower().Contains(p.GetEnum(p.Type).ToLower())) == null)
					{
						continue;
					}

					catalog.Catalogs.Add(new DirectoryCatalog(ddd.FullName, "ZalmeFen.Device.*.dll"));
				}
			}

			var container = new CompositionContainer(catalog);
			// ComposeParts fills the [ImportMany] DeviceFactories list with the IDeviceFactory
			// exports found in this assembly and in the kept folders.
			container.ComposeParts(this);
		}


		/// <summary>
		/// 按传入的持久化对象初始化工厂 驱动
		/// </summary>
		public void Initialize(List<PersistenceObject> poList)
		{
			// Does the same Demo read and folder scan as the constructor and the parameterless
			// overload, but matches folders against poList instead of Devices2BOpen.
			var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			var appSection = (AppSettingsSection)config.GetSection("appSettings");

			if (appSection.Settings.AllKeys.ToList().Contains("Demo"))
			{
				var temp = appSection.Settings["Demo"].Value;
				if (temp != null) this.IsDemo = Convert.ToBoolean(temp);
			}

			AggregateCatalog catalog = new AggregateCatalog();
			catalog.Catalogs.Add(new AssemblyCatalog(Assembly.GetExecutingAssembly()));

			var drictory = new DirectoryInfo("DeviceMoudles");
			var list = drictory.GetDirectories();

			foreach (var item in list)
			{
				var dictList = item.GetDirectories();

				foreach (var ddd in dictList)
				{
					//先找工厂
					if (poList.FirstOrDefault(p => ddd.Name.ToLower().Contains(p.GetEnum(p.Type).ToLower())) == null)
					{
						continue;
					}

					catalog.Catalogs.Add(new DirectoryCatalog(ddd.FullName, "ZalmeFen.Device.*.dll"));
				}

			}

			var container = new CompositionContainer(catalog);
			container.ComposeParts(this);
		}

		/// <summary>
		/// 已打开的设备（配置记录中已创建设备的）
		/// </summary>
		public List<T> GetDevices<T>()
		{
			// Assumes PO2BOpen is not null; OfType skips entries whose Device is null or not a T.
			return ModelTypeNames.PO2BOpen.Select(p => p.Device).OfType<T>().ToList();
		}

		public T GetDevice<T>(string name)
		{
			// Returns the first entry whose CategoryName equals name exactly and whose Device is a
			// T, or default(T) when none matches.
			return ModelTypeNames.PO2BOpen.Where(p => p.CategoryName == name).Select(p => p.Device).OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// 按照设备类型名称获取设备工厂
		/// </summary>
		/// <param name="deviceType"></param>
		/// <returns></returns>
		public IDeviceFactory GetDeviceFactory(string deviceType)
		{
			if (this.DeviceFactories == null)
			{
				this.CheckDevice();
				this.Initialize();
			}

			// DeviceType is compared with case-sensitive string equality, and null comes back when
			// no loaded factory matches.
			return this.DeviceFactories.FirstOrDefault(w => w.DeviceType == deviceType);
		}
	}
}
