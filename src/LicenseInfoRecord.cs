/*
 * Builds a flat license record from a dynamic object holding already-deserialized JSON, copying
 * each field as a string or a parsed int. Where two keys can carry the same value (creation date,
 * expiry date, expired flag, trial flag), one key takes precedence and the other is only a
 * fallback. Missing or unparsable numbers end as 0, and missing strings end as null.
 */
namespace PelriTia {
    internal struct LicenseInfoRecord {
        public LicenseInfoRecord(dynamic preDeserializedJSONToDynamic) {
            // int.TryParse writes 0 on null or non-numeric input, so an absent key or a value like
            // "abc" yields 0 rather than throwing.
            int.TryParse(preDeserializedJSONToDynamic.modid?.ToString(), out modid);
            int.TryParse(preDeserializedJSONToDynamic.recid?.ToString(), out recid);
            int.TryParse(preDeserializedJSONToDynamic.activationsAllowed?.ToString(), out activationsAllowed);
            int.TryParse(preDeserializedJSONToDynamic.activationsAvailable?.ToString(), out activationsAvailable);
            int.TryParse(preDeserializedJSONToDynamic.activationUsed?.ToString(), out activationsUsed);
            string createdDate = null;
            string modelDateCreated = preDeserializedJSONToDynamic.dateCreated?.ToString();
            if (modelDateCreated != null) {
                createdDate = modelDateCreated;
            } else {
                // Fallback when dateCreated is absent: the timestamp is split with a space
                // separator and only element 0 is kept.
                string modelTimeStampCreated = preDeserializedJSONToDynamic.timeStampCreated?.ToString();
                if (modelTimeStampCreated != null) {
                    string[] createdComponents = modelTimeStampCreated.componentsSeparatedByString(" ");
                    if (createdComponents.Length != 0) {
                        createdDate = createdComponents[0];
                    }
                }
            }
            dateCreated = createdDate;
            string modelDateExpires = preDeserializedJSONToDynamic.dateExpires?.ToString();
            string modelLicenseExpireDate = preDeserializedJSONToDynamic.licenseExpireDate?.ToString();
            // dateExpires wins, and licenseExpireDate is used only when dateExpires is null.
            dateExpires = modelDateExpires ?? modelLicenseExpireDate;
            id = preDeserializedJSONToDynamic.id?.ToString();
            int expiredValue;
            int licenseExpiredValue;
            int.TryParse(preDeserializedJSONToDynamic.isExpired?.ToString(), out expiredValue);
            int.TryParse(preDeserializedJSONToDynamic.licenseExpired?.ToString(), out licenseExpiredValue);
            // The choice rests on presence, not parse success. An isExpired of "1" gives 1, while
            // a non-numeric isExpired gives 0 without falling back. licenseExpired is used only
            // when isExpired is null.
            isExpired = preDeserializedJSONToDynamic.isExpired != null ? expiredValue : licenseExpiredValue;
            license = preDeserializedJSONToDynamic.license?.ToString();
            idLicense = preDeserializedJSONToDynamic.idLicense?.ToString();
            licensedTo = preDeserializedJSONToDynamic.licensedTo?.ToString();
            idProduct = preDeserializedJSONToDynamic.idProduct?.ToString();
            identifier = preDeserializedJSONToDynamic.identifier?.ToString();
            int trialValue;
            int licenseTrialValue;
            int.TryParse(preDeserializedJSONToDynamic.isTrial?.ToString(), out trialValue);
            int.TryParse(preDeserializedJSONToDynamic.licenseIsTrial?.ToString(), out licenseTrialValue);
            // Same precedence as the expired flag, between isTrial and licenseIsTrial.
            isTrial = preDeserializedJSONToDynamic.isTrial != null ? trialValue : licenseTrialValue;
            source = preDeserializedJSONToDynamic.source?.ToString();
        }
        /// <summary>
        /// default(LicenseInfoRecord) leaves ints at 0 and strings null, matching what an empty
        /// input produces.
        /// </summary>
        public int modid;
        public int recid;
        public int activationsAllowed;
        public int activationsAvailable;
        public int activationsUsed;
        public string dateCreated;
        public string dateExpires;
        public string id;
        public int isExpired;
        public string license;
        public string idLicense;
        public string licensedTo;
        public string idProduct;
        public string identifier;
        public int isTrial;
        public string source;
    }
}
