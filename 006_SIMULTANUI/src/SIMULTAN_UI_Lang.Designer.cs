namespace SIMULTAN.UI
{
    /// <summary>
    /// The texts of this library. Like the texts of <see cref="SIMULTAN.Lang"/> they are not part of the sources:
    /// the resource is empty, so every text is null until a translated resource is supplied
    /// </summary>
    public class SIMULTAN_UI_Lang
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal SIMULTAN_UI_Lang()
        {
        }

        /// <summary>
        /// The resource manager of the texts
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("SIMULTAN.UI.SIMULTAN_UI_Lang", typeof(SIMULTAN_UI_Lang).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The culture of the texts. When null, the current UI culture of the thread is used
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Name of the geometry relation type "align with"
        /// </summary>
        public static string CM_GEOMRELATION_ALIGNWITH => ResourceManager.GetString("CM_GEOMRELATION_ALIGNWITH", Culture);

        /// <summary>
        /// Name of the geometry relation type "connects"
        /// </summary>
        public static string CM_GEOMRELATION_CONNECTS => ResourceManager.GetString("CM_GEOMRELATION_CONNECTS", Culture);

        /// <summary>
        /// Name of the geometry relation type "contained in"
        /// </summary>
        public static string CM_GEOMRELATION_CONTAINEDIN => ResourceManager.GetString("CM_GEOMRELATION_CONTAINEDIN", Culture);

        /// <summary>
        /// Name of the geometry relation type "describes"
        /// </summary>
        public static string CM_GEOMRELATION_DESCRIBES => ResourceManager.GetString("CM_GEOMRELATION_DESCRIBES", Culture);

        /// <summary>
        /// Name of the geometry relation type "describes 2D"
        /// </summary>
        public static string CM_GEOMRELATION_DESCRIBES2D => ResourceManager.GetString("CM_GEOMRELATION_DESCRIBES2D", Culture);

        /// <summary>
        /// Name of the geometry relation type "describes 3D"
        /// </summary>
        public static string CM_GEOMRELATION_DESCRIBES3D => ResourceManager.GetString("CM_GEOMRELATION_DESCRIBES3D", Culture);

        /// <summary>
        /// Name of the geometry relation type "groups"
        /// </summary>
        public static string CM_GEOMRELATION_GROUPS => ResourceManager.GetString("CM_GEOMRELATION_GROUPS", Culture);

        /// <summary>
        /// Name of the geometry relation type "none"
        /// </summary>
        public static string CM_GEOMRELATION_NONE => ResourceManager.GetString("CM_GEOMRELATION_NONE", Culture);

        /// <summary>
        /// Name of the geometry relation type "parameterizes"
        /// </summary>
        public static string CM_GEOMRELATION_PARAMETERIZES => ResourceManager.GetString("CM_GEOMRELATION_PARAMETERIZES", Culture);
    }
}
