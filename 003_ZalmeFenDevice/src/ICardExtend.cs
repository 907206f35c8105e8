/*
 * Declares motion-card extras beyond plain axes. Typed indexers return value handles by name key.
 * Methods start and stop card tasks, initialise and read log buffers, set dead band and home
 * offset, save axis configuration, and read watched variables. Further methods configure per-axis
 * first-order, second-order and notch filters. Each filter setter takes axis, index, filter
 * location, filter index and an enable flag. Its getter takes the same addressing arguments and
 * returns the settings through out parameters, so reading a filter back uses the same arguments as
 * setting it.
 */
namespace ZalmeFen.Device
{
    using Device.Interface;

    /// <summary>
    /// Return kinds differ by method. Most return a short status, SetHomeOffset and
    /// CAxisConfigeSave return bool, and the task, buffer-init and ReadWatch calls return void.
    /// Callers must check each kind in its own way.
    /// </summary>
    public interface ICardExtend
    {
        /// <summary>
        /// Float and int keys give scalar handles, while the FloatArrayStr and IntArrayStr keys
        /// give array handles.
        /// </summary>
        IFloatDeviceHandle this[FloatStr name] { get; }

        IIntDeviceHandle this[IntStr name] { get; }

        IFloatArrayDeviceHandle this[FloatArrayStr name] { get; }

        IIntArrayDeviceHandle this[IntArrayStr name] { get; }

        /// <summary>
        /// The bool key yields a boolean handle. Unlike the other extenders here, this one offers
        /// no string, command or enum keys.
        /// </summary>
        IBoolDeviceHandle this[BoolStr name] { get; }

        /// <summary>
        /// 启动固高task
        /// </summary>
        /// <param name="core">伺服周期</param>
        /// <param name="taskName">gts文件地址</param>
        void StartTask(int core, string taskName);


        /// <summary>
        /// 终止固高task
        /// </summary>
        /// <param name="core">伺服周期</param>
        /// <param name="taskName">gts文件地址</param>
        void StopTask(int core, string taskName);


        /// <summary>
        /// 缓存初始化
        /// </summary>        
        void BufferInit();
        /// <summary>
        /// 缓存初始化
        /// </summary>
        /// <param name="path"></param>
        void BufferInit(string path);


        /// <summary>
        /// 缓存上传所有轴数据
        /// </summary>        
        /// <param name="axisNum">DO口号</param>        
        /// <param name="data">所有轴数据信息</param>
        /// <param name="productNum">缓存长度</param>
        short LogDataRead(short axisNum, out IGoogalLogData[] data, int productNum = 1000);


        /// <summary>
        /// 设置死区带宽
        /// </summary>
        /// <param name="axisNum">轴卡轴号</param>
        /// <param name="distance">死区带宽</param>        
        short SetAxisBand(short axisNum, double distance);

        /// <summary>
        /// 设置零点偏移量
        /// </summary>
        /// <param name="axisNum"></param>
        /// <param name="homeoffset"></param>
        /// <returns></returns>
        bool SetHomeOffset(short axisNum, double homeoffset);

        /// <summary>
        /// 轴运动配置保存到CAxisConfige.INI
        /// </summary>
        bool CAxisConfigeSave();


        //获得固高记录的i变量
        void ReadWatch(short core, short varIndex, ref double[] pBuffer, uint bufferSize, ref uint pReadCount);

        //一阶低通滤波器设置(v1.6)		
        //滤波位置指定；滤波器ID指定；滤波器使能标记赋值；一阶低通滤波截至频率赋值  
        short SetLowpassFilterFirstOrder(short axisNum, short index, short filterLocation, short filterIndex, bool enableFlag, double freq);

        //读取滤波器信息		
        //滤波位置指定；滤波器ID指定；滤波器使能标记赋值；一阶低通滤波截至频率赋值；二阶低通滤波截至频率赋值；二阶低通滤波阻尼因子赋值
        //此函数用于读取滤波器信息
        short GetLowpassFilterFirstOrder(short axisNum, short index, short filterLocation, short filterIndex, out bool enableFlag, out double freq);

        //二阶低通滤波器设置(v1.6)		
        //滤波位置指定；滤波器ID指定；滤波器使能标记赋值；二阶低通滤波截至频率赋值；二阶低通滤波阻尼因子赋值
        //此函数用于设置二阶低通滤波器
        short SetLowpassFilterSecondOrder(short axisNum, short index, short filterLocation, short filterIndex, bool enableFlag, double freq, double damping);

        //读取滤波器信息		
        //滤波位置指定；滤波器ID指定；滤波器使能标记赋值；一阶低通滤波截至频率赋值；二阶低通滤波截至频率赋值；二阶低通滤波阻尼因子赋值
        //此函数用于读取滤波器信息
        short GetLowpassFilterSecondOrder(short axisNum, short index, short filterLocation, short filterIndex, out bool enableFlag, out double freq, out double damping);

        //陷波滤波器设置(v1.6)		
        //滤波位置指定；滤波器ID指定；滤波器使能标记赋值；陷波滤波器中心频率赋值；陷波滤波器宽度赋值；陷波滤波器凹槽程度赋值
        //此函数用于设置陷波滤波器
        short SetNotchFilter(short axisNum, short index, short filterLocation, short filterIndex, bool enableFlag, double centerFreq, double bandWidth, double notchDepth);

        //读取滤波器信息		
        //滤波位置指定；滤波器ID指定；滤波器使能标记赋值；陷波滤波器中心频率赋值；陷波滤波器宽度赋值；陷波滤波器凹槽程度赋值		
        //此函数用于读取滤波器信息
        short GetNotchFilter(short axisNum, short index, short filterLocation, short filterIndex, out bool enableFlag, out double centerFreq, out double bandWidth, out double notchDepth);
    }
}
