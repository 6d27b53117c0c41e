// Stand-in for ImaginationOverflow Universal Deep Linking: no link handler is registered with the
// system on this machine, so no link is ever activated.
using System;
using System.Collections.Generic;

namespace ImaginationOverflow.UniversalDeepLinking
{
    public sealed class LinkActivation
    {
        public string Uri { get; }
        public Dictionary<string, string> QueryString { get; }
    }

    public delegate void LinkActivationHandler(LinkActivation s);

    public sealed class DeepLinkManager
    {
        public static DeepLinkManager Instance { get; } = new DeepLinkManager();
        public event LinkActivationHandler LinkActivated;
    }
}
