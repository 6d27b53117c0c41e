using System;
using System.Collections.Generic;

namespace Handlers.CommonHandlers.UIHandlers
{
    /// <summary>
    /// The goose designs a collectables tab offers, by index: each a set of cosmetics, one a type.
    /// </summary>
    [Serializable]
    public class GooseDesigner
    {
        [Serializable]
        public class Cosmetic
        {
            public string type;
            public string id;
        }

        [Serializable]
        public class Design
        {
            public List<Cosmetic> cosmetics = new List<Cosmetic>();
        }

        public List<Design> designs = new List<Design>();
    }
}
