// Ersatz (Stand-in) für die Lizenzschlüssel-Bibliothek SKGL, die keine Registry hier anbietet.
// Diese Prüfung lehnt jeden Schlüssel ab: kein Schlüssel ist gültig, jeder gilt als abgelaufen,
// kein Feature ist freigeschaltet.
namespace SKGL
{
    /// <summary>Prüft einen Lizenzschlüssel.</summary>
    public class Validate
    {
        /// <summary>Der zu prüfende Schlüssel.</summary>
        public string Key { get; set; } = "";

        /// <summary>Immer false: dieser Ersatz erkennt keinen Schlüssel an.</summary>
        public bool IsValid => false;

        /// <summary>Immer true: ohne gültigen Schlüssel gilt die Lizenz als abgelaufen.</summary>
        public bool IsExpired => true;

        /// <summary>Die Features 1 bis 8 (Index 0 bis 7), alle gesperrt.</summary>
        public bool[] Features => new bool[8];
    }
}
