// Stand-in for the client of the maker's licence server, which can't be had (the sources don't
// hold its address). It always refuses and calls no network: searchActivations finds no
// activations, and every licence check, activation, deactivation and trial request is answered
// with an empty record that grants nothing (no activations available, no licence id, no trial),
// which RegistrationWrapper treats as a refusal. No registration row follows from any answer.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelriTia
{
    class RegistrationAPIPerformer
    {
        public Task<List<LicenseInfoRecord>> searchActivations(string identifier)
        {
            return Task.FromResult(new List<LicenseInfoRecord>());
        }

        public Task<LicenseInfoRecord> checkLicense(string license)
        {
            return Task.FromResult(default(LicenseInfoRecord));
        }

        public Task<LicenseInfoRecord> activateLicense(string license, string identifier)
        {
            return Task.FromResult(default(LicenseInfoRecord));
        }

        public Task<LicenseInfoRecord> deactivateLicense(string license, string identifier)
        {
            return Task.FromResult(default(LicenseInfoRecord));
        }

        public Task<LicenseInfoRecord> activateTrial(string identifier)
        {
            return Task.FromResult(default(LicenseInfoRecord));
        }
    }
}
