using Autodesk.DesignScript.Runtime;
using DynamoSimulation.RSA.AnalyticalModel;
using RSAHost;

namespace DynamoSimulation.RSA
{
    /// <summary>
    /// The plugin's core: the sync queue and the RSA instance that it attaches to.
    /// </summary>
    [IsVisibleInDynamoLibrary(false)]
    public class SimPluginCore
    {
        private static SimPluginCore _currentInstance;

        /// <summary>
        /// The plugin's one instance, made on first use.
        /// </summary>
        public static SimPluginCore CurrentInstance
        {
            get
            {
                if (_currentInstance == null) _currentInstance = new SimPluginCore();
                return _currentInstance;
            }
        }

        /// <summary>
        /// This property get the queue of what changed since the last sync with RSA
        /// </summary>
        public SyncStructureUtils SyncStructureUtils { get; } = new SyncStructureUtils();

        /// <summary>
        /// This property get the running RSA instance the plugin is attached to
        /// </summary>
        public RSAApplication RSAApplication { get; } = RSAApplication.Running;

        private SimPluginCore() { }
    }
}
