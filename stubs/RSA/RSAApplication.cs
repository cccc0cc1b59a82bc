// Stand-in for RSA, the structural analysis program: the one running instance that the plugin
// attaches to, holding its structure in memory (nodes, and bars with gamma angle and labels) and
// the member stresses that its calculation gives. No solver and no file.
using System.Collections.Generic;

namespace RSAHost
{
    /// <summary>
    /// The running RSA program.
    /// </summary>
    public class RSAApplication
    {
        /// <summary>
        /// The one instance that runs.
        /// </summary>
        public static RSAApplication Running { get; } = new RSAApplication();

        /// <summary>
        /// Nodes by node number.
        /// </summary>
        public Dictionary<int, RSANode> Nodes { get; } = new Dictionary<int, RSANode>();

        /// <summary>
        /// Bars by bar number.
        /// </summary>
        public Dictionary<int, RSABar> Bars { get; } = new Dictionary<int, RSABar>();

        /// <summary>
        /// The results of the last calculation.
        /// </summary>
        public BarStresses Stresses { get; } = new BarStresses();
    }

    public class RSANode
    {
        public double X;
        public double Y;
        public double Z;
    }

    public class RSABar
    {
        public int StartNode;
        public int EndNode;
        public double Gamma;

        /// <summary>
        /// Label names by label type code (3 section, 4 release, 8 material).
        /// </summary>
        public Dictionary<int, string> Labels = new Dictionary<int, string>();
    }
}
