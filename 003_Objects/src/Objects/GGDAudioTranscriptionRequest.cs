/*
 * Backend response type that carries a transcription string directly instead of a body.
 */
using System;

namespace Objects
{
    [Serializable]
    public class GGDAudioTranscriptionRequest : BackendResponse
    {
        public string transcription;
    }
}
