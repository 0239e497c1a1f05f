namespace fisca.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the images and icon in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("fisca.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static System.Drawing.Icon favicon
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("favicon", Culture); }
        }

        internal static System.Drawing.Bitmap menu_cert
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("menu_cert", Culture); }
        }

        internal static System.Drawing.Bitmap ee757de6cdea12b44bfb
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ee757de6cdea12b44bfb", Culture); }
        }
    }
}
