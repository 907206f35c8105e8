namespace ZalmeFen.Device.Motion
{
    /// <summary>
    /// Looks up the orientation conversion between two coordinate conventions.
    /// </summary>
    public static class UCSTools
    {
        //行：A           列：B
        public static UCS[,] ABTable = new UCS[,] { 
            /*WESN*/     {   UCS.WESN  ,  UCS.EWSN  ,  UCS.WENS  ,  UCS.EWNS  ,  UCS.SNWE  ,  UCS.SNEW  ,  UCS.NSWE  ,  UCS.NSEW  }, 
            /*EWSN*/     {   UCS.EWSN  ,  UCS.WESN  ,  UCS.EWNS  ,  UCS.WENS  ,  UCS.NSWE  ,  UCS.NSEW  ,  UCS.SNWE  ,  UCS.SNEW  }, 
            /*WENS*/     {   UCS.WENS  ,  UCS.EWNS  ,  UCS.WESN  ,  UCS.EWSN  ,  UCS.SNEW  ,  UCS.SNWE  ,  UCS.NSEW  ,  UCS.NSWE  }, 
            /*EWNS*/     {   UCS.EWNS  ,  UCS.WENS  ,  UCS.EWSN  ,  UCS.WESN  ,  UCS.NSEW  ,  UCS.NSWE  ,  UCS.SNEW  ,  UCS.SNWE  }, 
            /*SNWE*/     {   UCS.SNWE  ,  UCS.SNEW  ,  UCS.NSWE  ,  UCS.NSEW  ,  UCS.WESN  ,  UCS.EWSN  ,  UCS.WENS  ,  UCS.EWNS  }, 
            /*SNEW*/     {   UCS.SNEW  ,  UCS.NSEW  ,  UCS.SNWE  ,  UCS.NSWE  ,  UCS.EWSN  ,  UCS.WESN  ,  UCS.EWNS  ,  UCS.WENS  }, 
            /*NSWE*/     {   UCS.NSWE  ,  UCS.SNWE  ,  UCS.NSEW  ,  UCS.SNEW  ,  UCS.WENS  ,  UCS.EWNS  ,  UCS.WESN  ,  UCS.EWSN  }, 
            /*NSEW*/     {   UCS.NSEW  ,  UCS.NSWE  ,  UCS.SNEW  ,  UCS.SNWE  ,  UCS.EWNS  ,  UCS.WENS  ,  UCS.EWSN  ,  UCS.WESN  }, 
        };
        
        /// <summary>
        /// 当前制式转换到目标制式
        /// 顺源转顺源 左为A 右为B 利用上方的表格 查找
        /// </summary>
        /// <param name="A">当前制式</param>
        /// <param name="B">目标制式</param>
        /// <returns>需要转换后的制式</returns>
        public static UCS To(this UCS A, UCS B)
        {
            // Relies on the enum's integer values being the table indexes.
            return ABTable[(int)A, (int)B];
        }

        /// <summary>
        /// 当前制式转换到目标制式
        /// 顺源C#程序定义的制式，和电气面对面的制式不一样是相机的制式 反方向反转 
        /// C#定义 东西南北  东西北南反转  C#定义东世南北对应 电气定义西东南北
        /// 左为B 右为A 利用上方的表格 查找
        /// </summary>
        /// <param name="A">当前制式</param>
        /// <param name="B">目标制式</param>
        /// <returns>需要转换后的制式</returns>
        public static UCS InverseTo(this UCS A, UCS B)
        {
            // Swaps the roles of A and B in the lookup, giving the conversion for the opposite
            // facing.
            return ABTable[(int)B, (int)A];
        }
    }
}
