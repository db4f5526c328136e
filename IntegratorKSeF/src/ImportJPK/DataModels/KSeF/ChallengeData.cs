/*
 * Plain data holder that pairs a timestamp with a challenge string.
 */
using System;

namespace ImportJPK.DataModels.KSeF
{
    public class ChallengeData
    {
        public DateTimeOffset timestamp { get; set; }
        public string challenge { get; set; }
    }
}
