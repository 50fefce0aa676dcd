/*
 * Lets the .NET install framework register the assembly's Windows service. RunInstaller(true)
 * makes that framework create this installer. InitializeComponent sets up a process installer
 * running as LocalSystem and a service installer with automatic start. Both installers are then
 * added to Installers. The service's description, display name and service name come from
 * StringDecoder.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Text;
using GalmeLix.BizPark.Basic;

namespace GalmeLix.BizPark.Engine
{
    [RunInstaller(true)]
    public sealed class ProjectInstaller : System.Configuration.Install.Installer
    {
        private System.ComponentModel.IContainer components = null;
        private ServiceProcessInstaller serviceProcessInstaller;
        /// <summary>
        /// The display name and the service name are read from the same string id, so they are
        /// equal.
        /// </summary>
        private ServiceInstaller serviceInstaller;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        /// <summary>
        /// 清除所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
	    protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs whether or not components were disposed, so base cleanup is never skipped.
            base.Dispose(disposing);
        }

		/// <summary>
		/// 初始化安装程序。
		/// </summary>
        private void InitializeComponent()
        {
            // 
            // serviceProcessInstaller
            // 
            this.serviceProcessInstaller = new ServiceProcessInstaller();
            // 
            // serviceInstaller
            // 
            this.serviceInstaller = new ServiceInstaller();
            // 
            // serviceProcessInstaller
            //
            this.serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.serviceProcessInstaller.Password = null;
            this.serviceProcessInstaller.Username = null;
			// 
			// serviceInstaller
			// 
            this.serviceInstaller.Description = StringDecoder.GetString(50538310);
            this.serviceInstaller.DisplayName = StringDecoder.GetString(50538246);
            this.serviceInstaller.ServiceName = StringDecoder.GetString(50538246);
            this.serviceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
			// 
			// Installer1
			// 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller,
            this.serviceInstaller});
        }

        #endregion
    }
}
