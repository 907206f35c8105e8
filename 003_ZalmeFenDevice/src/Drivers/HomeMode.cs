using System;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// c# 回原模式
    /// </summary>
    public enum HomeMode
    {
        /// <summary>
        /// Values are explicit and not in order, for example HOME_MODE_HOME_VEL2 = 24 is placed
        /// before HOME_MODE_HOME_INDEX = 22. Keep each number fixed, because the numbers are what
        /// matter, not the order.
        /// </summary>
        HOME_MODE_ERROR = 0, // Error
        HOME_MODE_LIMIT = 10, // Limit
        HOME_MODE_LIMIT_HOME = 11, // Limit + Home
        HOME_MODE_LIMIT_INDEX = 12, // Limit + Index
        HOME_MODE_LIMIT_HOME_INDEX = 13, // Limit + Home + Index
        HOME_MODE_HOME = 20, // Home
        HOME_MODE_HOME_VEL2 = 24, // Home but use different velocity
        HOME_MODE_HOME_INDEX = 22, // Home + Index
        HOME_MODE_INDEX = 30, // Index when Go /Back
        HOME_MODE_COLLISION = 400, // Collision
        HOME_MODE_NO_HOME = 10000 // No Home
    }
}
