namespace SyvoZa.Properties
{
    /// <summary>
    /// Application settings read by the controllers; the values live in the applicationSettings
    /// section of Web.config (SyvoZa.Properties.Settings), the defaults below apply when a value is missing.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Administrador")]
        public string PerfilAdministrador
        {
            get { return ((string)(this["PerfilAdministrador"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Supervisor")]
        public string PerfilSupervisor
        {
            get { return ((string)(this["PerfilSupervisor"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Galponero")]
        public string PerfilGalponero
        {
            get { return ((string)(this["PerfilGalponero"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DiasPosterioresEdicionRegistroDiario
        {
            get { return ((int)(this["DiasPosterioresEdicionRegistroDiario"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2020-01-01")]
        public string FechaInicioEnvioDordalix
        {
            get { return ((string)(this["FechaInicioEnvioDordalix"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SYZ")]
        public string PrefijoDocumentoDordalix
        {
            get { return ((string)(this["PrefijoDocumentoDordalix"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("01")]
        public string DordalixCodemp
        {
            get { return ((string)(this["DordalixCodemp"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MOR")]
        public string DordalixTiporgMortalidad
        {
            get { return ((string)(this["DordalixTiporgMortalidad"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("EBA")]
        public string DordalixTiporgConsumo
        {
            get { return ((string)(this["DordalixTiporgConsumo"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("EGR")]
        public string DordalixTipdoc
        {
            get { return ((string)(this["DordalixTipdoc"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("01")]
        public string DordalixCodalmMortalidad
        {
            get { return ((string)(this["DordalixCodalmMortalidad"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("UN")]
        public string DordalixCoduniMortalidad
        {
            get { return ((string)(this["DordalixCoduniMortalidad"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("KG")]
        public string DordalixCoduniConsumo
        {
            get { return ((string)(this["DordalixCoduniConsumo"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0000000001")]
        public string DordalixCodcli
        {
            get { return ((string)(this["DordalixCodcli"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("001")]
        public string DordalixCodven
        {
            get { return ((string)(this["DordalixCodven"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SYVOZA")]
        public string DordalixCodusu
        {
            get { return ((string)(this["DordalixCodusu"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("USD")]
        public string DordalixCodmon
        {
            get { return ((string)(this["DordalixCodmon"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AVES")]
        public string DordalixNomart
        {
            get { return ((string)(this["DordalixNomart"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string DordalixCodiva
        {
            get { return ((string)(this["DordalixCodiva"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DordalixValcot
        {
            get { return ((int)(this["DordalixValcot"])); }
        }
    }
}
