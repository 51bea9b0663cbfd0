// Ersatz (Stand-in) für das SharePoint-Clientobjektmodell (Microsoft.SharePoint.Client, CSOM), das keine Registry
// hier anbietet; nur die Mitglieder, die der Code aufruft. Die Site ist ein Ordner dieser Maschine: ihre URL ist eine
// file://-URL (file:///srv/sharepoint/dms); jede andere URL ist wie ein Server, der nicht antwortet.
// Wie beim echten Client sammeln Load und die Änderungen Aufträge, die erst ExecuteQuery ausführt. Fehlt der Ordner
// der Site, wirft ExecuteQuery eine WebException; fehlt ein Ordner oder eine Datei darin, eine ServerException.
// URLs: "/..." ist serverrelativ, also der Pfad auf dieser Maschine (/srv/sharepoint/dms/Dokumente/Eingang); sonst
// relativ zur Site, beim Anlegen von Ordnern und Dateien relativ zum Ordner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace Microsoft.SharePoint.Client
{
    public enum MoveOperations { None = 0, Overwrite = 1 }

    /// <summary>Ein Fehler, den die Site meldet (Ordner oder Datei fehlt, Datei gibt es schon).</summary>
    public class ServerException : Exception
    {
        public ServerException(string message) : base(message) { }
    }

    /// <summary>Das Ergebnis eines Auftrags, gefüllt von ExecuteQuery.</summary>
    public class ClientResult<T>
    {
        public T Value { get; internal set; }
    }

    /// <summary>Ein Objekt der Site; seine Eigenschaften gibt es erst nach Load und ExecuteQuery.</summary>
    public class ClientObject
    {
        private bool geladen;

        internal ClientObject(ClientContext context) { Context = context; }

        public ClientContext Context { get; }

        internal virtual void Laden() => geladen = true;

        internal void PruefeGeladen()
        {
            if (!geladen) throw new InvalidOperationException("Das Objekt ist nicht geladen: erst Load und ExecuteQuery.");
        }
    }

    /// <summary>Die Verbindung zu einer Site.</summary>
    public class ClientContext : IDisposable
    {
        private readonly List<Action> auftraege = new List<Action>();

        public ClientContext(string webFullUrl)
        {
            Url = webFullUrl;
            Web = new Web(this);
        }

        public string Url { get; }

        /// <summary>Die Anmeldung; ein Ordner dieser Maschine braucht keine, sie wird nur gehalten.</summary>
        public ICredentials Credentials { get; set; }

        public Web Web { get; }

        public void Load<T>(T clientObject) where T : ClientObject => auftraege.Add(clientObject.Laden);

        /// <summary>Führt die gesammelten Aufträge der Reihe nach aus.</summary>
        public void ExecuteQuery()
        {
            Action[] liste = auftraege.ToArray();
            auftraege.Clear();
            if (SiteOrdner == null)
                throw new WebException("Die Site " + Url + " ist nicht erreichbar.", WebExceptionStatus.NameResolutionFailure);
            foreach (Action auftrag in liste) auftrag();
        }

        public void Dispose() => auftraege.Clear();

        internal void Auftrag(Action auftrag) => auftraege.Add(auftrag);

        /// <summary>Der Ordner der Site; null, wenn die URL keine file://-URL ist oder der Ordner fehlt.</summary>
        private string SiteOrdner => Uri.TryCreate(Url, UriKind.Absolute, out Uri uri) && uri.IsFile && Directory.Exists(uri.LocalPath) ? uri.LocalPath : null;

        /// <summary>Der lokale Pfad zur URL: serverrelativ mit "/", sonst relativ zu basis (ohne: zur Site).</summary>
        internal string Pfad(string url, string basis = null)
            => Path.GetFullPath(url.StartsWith("/") ? url : Path.Combine(basis ?? SiteOrdner, url));
    }

    public class Web : ClientObject
    {
        internal Web(ClientContext context) : base(context) { }

        public Folder GetFolderByServerRelativeUrl(string serverRelativeUrl) => new Folder(Context, serverRelativeUrl, null);
    }

    public class Folder : ClientObject
    {
        private readonly string url;
        private readonly Folder eltern;
        private string serverRelativeUrl;

        internal Folder(ClientContext context, string url, Folder eltern) : base(context)
        {
            this.url = url;
            this.eltern = eltern;
            Files = new FileCollection(this);
            Folders = new FolderCollection(this);
        }

        public string ServerRelativeUrl
        {
            get { PruefeGeladen(); return serverRelativeUrl; }
        }

        public FileCollection Files { get; }

        public FolderCollection Folders { get; }

        internal string Pfad => Context.Pfad(url, eltern?.Pfad);

        internal override void Laden()
        {
            serverRelativeUrl = VorhandenerPfad().Replace('\\', '/');
            base.Laden();
        }

        internal string VorhandenerPfad()
        {
            string pfad = Pfad;
            if (!Directory.Exists(pfad)) throw new ServerException("File Not Found: " + url);
            return pfad;
        }
    }

    public class FolderCollection
    {
        private readonly Folder ordner;

        internal FolderCollection(Folder ordner) { this.ordner = ordner; }

        /// <summary>Legt den Unterordner an; einen vorhandenen lässt es, wie er ist.</summary>
        public Folder Add(string url)
        {
            var neu = new Folder(ordner.Context, url, ordner);
            ordner.Context.Auftrag(() =>
            {
                ordner.VorhandenerPfad();
                Directory.CreateDirectory(neu.Pfad);
            });
            return neu;
        }
    }

    public class FileCreationInformation
    {
        public string Url { get; set; }
        public Stream ContentStream { get; set; }
        public bool Overwrite { get; set; }
    }

    /// <summary>Die Dateien eines Ordners (ohne die seiner Unterordner), nach Namen geordnet.</summary>
    public class FileCollection : ClientObject, IEnumerable<File>
    {
        private readonly Folder ordner;
        private List<File> dateien = new List<File>();

        internal FileCollection(Folder ordner) : base(ordner.Context) { this.ordner = ordner; }

        internal override void Laden()
        {
            dateien = Directory.GetFiles(ordner.VorhandenerPfad()).OrderBy(d => d, StringComparer.Ordinal)
                .Select(d => new File(Context, d, null, true)).ToList();
            base.Laden();
        }

        /// <summary>Lädt den Inhalt von ContentStream hoch (gelesen wird er erst in ExecuteQuery).</summary>
        public File Add(FileCreationInformation parameters)
        {
            var datei = new File(Context, parameters.Url, ordner, false);
            Context.Auftrag(() =>
            {
                ordner.VorhandenerPfad();
                string ziel = datei.Pfad;
                if (System.IO.File.Exists(ziel) && !parameters.Overwrite) throw new ServerException("Die Datei gibt es schon: " + parameters.Url);
                using (FileStream fs = System.IO.File.Create(ziel)) parameters.ContentStream.CopyTo(fs);
            });
            return datei;
        }

        public IEnumerator<File> GetEnumerator()
        {
            PruefeGeladen();
            return dateien.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class File : ClientObject
    {
        private readonly string url;
        private readonly Folder ordner;

        internal File(ClientContext context, string url, Folder ordner, bool geladen) : base(context)
        {
            this.url = url;
            this.ordner = ordner;
            if (geladen) base.Laden();
        }

        public string Name
        {
            get { PruefeGeladen(); return Path.GetFileName(url); }
        }

        internal string Pfad => Context.Pfad(url, ordner?.Pfad);

        public ClientResult<Stream> OpenBinaryStream()
        {
            var ergebnis = new ClientResult<Stream>();
            Context.Auftrag(() => ergebnis.Value = new MemoryStream(System.IO.File.ReadAllBytes(VorhandeneDatei())));
            return ergebnis;
        }

        /// <summary>Verschiebt die Datei; der Zielordner muss da sein, eine Datei am Ziel nur mit Overwrite.</summary>
        public void MoveTo(string newUrl, MoveOperations flags)
        {
            Context.Auftrag(() =>
            {
                string quelle = VorhandeneDatei();
                string ziel = Context.Pfad(newUrl);
                if (!Directory.Exists(Path.GetDirectoryName(ziel))) throw new ServerException("File Not Found: " + newUrl);
                if (System.IO.File.Exists(ziel))
                {
                    if (flags != MoveOperations.Overwrite) throw new ServerException("Die Datei gibt es schon: " + newUrl);
                    System.IO.File.Delete(ziel);
                }
                System.IO.File.Move(quelle, ziel);
            });
        }

        private string VorhandeneDatei()
        {
            string pfad = Pfad;
            if (!System.IO.File.Exists(pfad)) throw new ServerException("File Not Found: " + url);
            return pfad;
        }
    }
}
