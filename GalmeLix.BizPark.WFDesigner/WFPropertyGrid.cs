/*
 * Wraps the Windows Forms property grid so it can be placed inside a Visio window, with
 * Win32Imports declaring the user32 calls used to reparent and show its handle. ShowInWindow makes
 * the Visio window the grid's parent, sets the caption, sizes the grid from that window's
 * rectangle and shows it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Microsoft.Office.Interop.Visio;
using GalmeLix.BizPark.Basic;

namespace GalmeLix.BizPark.WFDesigner
{
	/// <summary>
	/// WFPropertyGrid
	/// </summary>	
	public class WFPropertyGrid : System.Windows.Forms.PropertyGrid 
	{
		private System.ComponentModel.IContainer components;
		public WFPropertyGrid()
		{
			InitializeComponent();
		}
		public WFPropertyGrid(IContainer container)
		{
			// Registering with the container lets it dispose this grid along with its other
			// components.
			container.Add(this);
			InitializeComponent();
		}

        public void ShowInWindow(Window win)
        {
            // Must run after the grid's handle exists; Handle creates it on first access.
            Win32Imports.SetParent(this.Handle.ToInt32(), win.WindowHandle32);
            Win32Imports.SetWindowLong(this.Handle.ToInt32(), -16, 0x40000000);
			win.Caption = "属性";
            int left, top, right, bottom;
            win.GetWindowRect(out left, out top, out right, out bottom); 
			this.SuspendLayout();                                                    
			this.Location = new System.Drawing.Point(0,0);                                    
			// Width and height take the rectangle's right and bottom values directly, with the
			// grid anchored at the parent's origin.
			this.Width=right;
			this.Height=bottom; 
			this.ResumeLayout(false);                                                     
			Win32Imports.ShowWindow(this.Handle.ToInt32(), 5);
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
    /// <summary>
    /// Declarations only; each call passes window handles as 32-bit integers.
    /// </summary>
    [ComVisible(false)]
    public class Win32Imports
    {
        [DllImport("user32.dll")]
        public static extern int SetParent(int childHWnd, int parentHWnd);
        [DllImport("user32.dll")]
        public static extern int SetWindowLong(int wnd, int index, int value);
        [DllImport("user32.dll")]
        public static extern int ShowWindow(int wnd, int cmd);
        [DllImport("user32.dll")]
        public static extern int GetWindowLong(int wnd, int index);
    }
}
