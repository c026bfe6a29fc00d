/*
 * Abstract base for mediation extras: a string dictionary only subclasses can assign, plus the
 * builder class names each subclass must supply for Android and iOS.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation {
    public abstract class MediationExtras {
        public Dictionary<string, string> Extras { get; protected set; }

        public abstract string AndroidMediationExtraBuilderClassName { get; }
        public abstract string IOSMediationExtraBuilderClassName { get; }

        protected MediationExtras() {}
    }
}
