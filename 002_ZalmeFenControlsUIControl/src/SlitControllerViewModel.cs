/*
 * Stylet screen that drives a slit device. Assigning Slit copies its open state and port name, and
 * every assignment to IsOpen, like each activation, calls Init to read aperture size and angle
 * back from the device. ConnectToDevice opens the device once. SetApertureSize, UpdateDeg and
 * SetDeg do nothing unless a slit is assigned and IsOpen is true. X and Y hold the aperture size,
 * CurDeg the angle last read or set, and Deg the angle the user requests.
 */
using ZalmeFen.Device;
using Stylet;
using System;
using System.Collections.Generic;

namespace ZalmeFen.Controls.UIControl
{
    public class SlitControllerViewModel : Screen
    {
        private ISlit slit;
        public ISlit Slit
        {
            get { return slit; }
            set
            {
                // Notification happens first; clearing the slit then returns early, leaving IsOpen
                // and ComName at their last values.
                SetAndNotify(ref slit, value);
                if (Slit == null)
                    return;
                // Assigning IsOpen runs Init, so an already open device has its aperture and angle
                // loaded here as well.
                IsOpen = Slit.IsOpen;
                // The null-conditional makes ComName null when the slit has no PO.
                this.ComName = Slit.PO?.SPortName;
            }
        }

        private string comName;
        public string ComName
        {
            get { return this.comName; }
            set { this.SetAndNotify(ref this.comName, value); }
        }

        private bool _isOpen;
        public bool IsOpen
        {
            get { return this._isOpen; }
            set
            {
                this.SetAndNotify(ref this._isOpen, value);
                // Init runs on every assignment, even when the value is unchanged; when the value
                // is false, Init reads nothing.
                Init();
            }
        }

        private float _x;
        public float X
        {
            get { return this._x; }
            set { this.SetAndNotify(ref this._x, value); }
        }

        private float _y;
        public float Y
        {
            get { return this._y; }
            set { this.SetAndNotify(ref this._y, value); }
        }
        private float _curdeg;
        public float CurDeg
        {
            get { return this._curdeg; }
            set { this.SetAndNotify(ref this._curdeg, value); }
        }

        private float _deg;
        public float Deg
        {
            get { return this._deg; }
            set { this.SetAndNotify(ref this._deg, value); }
        }




        /// <summary>
        /// 连接到转台
        /// </summary>
        public void ConnectToDevice()
        {
            if (this.Slit != null)
            {
                if (this.IsOpen) return;
                // IsOpen changes only when Open reports no error, and it takes the device's own
                // IsOpen, whose setter then loads aperture and angle.
                if (this.Slit.Open() == DriverLibResult.DriverLibNoError)
                {
                    this.IsOpen = this.Slit.IsOpen;
                }
            }
        }

        public void SetApertureSize()
        {
            if (this.Slit != null)
            {
                if (!this.IsOpen) return;
                this.Slit.SetApertureSize(this.X, this.Y);
            }
        }

        public void UpdateDeg()
        {
            if (this.Slit != null)
            {
                if (!this.IsOpen) return;
                // A missing angle (null) is shown as 0.
                this.CurDeg = (float)this.Slit.GetDeg().GetValueOrDefault();
            }
        }

        public void SetDeg()
        {
            if (this.Slit != null)
            {
                if (!this.IsOpen) return;
                // CurDeg takes the requested angle only when SetDeg reports success; the device is
                // not read back.
                if (this.Slit.SetDeg(this.Deg))
                {
                    this.CurDeg = this.Deg;
                }
            }
        }

        /// <summary>
        /// Re-reads the device values each time the screen is activated.
        /// </summary>
        protected override void OnActivate()
        {
            this.Init();
        }

        /// <summary>
        /// The aperture is applied only when exactly two values come back, first X then Y.
        /// Exceptions are written to the console and swallowed, so a failure after the aperture
        /// read leaves X and Y updated but CurDeg unchanged.
        /// </summary>
        void Init()
        {
            try
            {
                if (this.IsOpen)
                {
                    if (this.Slit == null) return;
                    var v = this.Slit.GetApertureSize();
                    if (v != null && v.Length == 2)
                    {
                        this.X = (float)v[0];
                        this.Y = (float)v[1];
                    }

                    this.CurDeg = (float)this.Slit.GetDeg().GetValueOrDefault();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
