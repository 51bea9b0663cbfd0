using System;
using System.IO;
using Xunit;

// Die Tests teilen sich die Einstellungsdatei des Programms und das Fenstersystem: nacheinander ausführen.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    internal static class TestBasis
    {
        /// <summary>Ein neuer, leerer Ordner unter /tmp für einen Test.</summary>
        internal static string NeuerOrdner(string name)
        {
            string ordner = Path.Combine(Path.GetTempPath(), "dms-tests", name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(ordner);
            return ordner;
        }
    }
}
