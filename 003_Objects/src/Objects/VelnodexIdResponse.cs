/*
 * A backend response whose body is a single VelnodexIDObject.
 */
using System;

namespace Objects
{
    [Serializable]
    public class VelnodexIdResponse : BackendResponse
    {
        public VelnodexIDObject body;
    }
}
