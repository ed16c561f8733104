/*
 * Holds the database connection settings as one lazily loaded instance saved through its protobuf
 * members. A single flag chooses between the bundled and the user-supplied server and database
 * name. The data directory is resolved with a fallback. Loading first moves a settings file left
 * in the working directory's Config folder into the current save path, then hands over to the base
 * loader.
 */
using System;
using System.IO;
using Common;
using ProtoBuf;

namespace ZenreVex.Database
{
    [Serializable()]
    [ProtoContract()]
    public class ConfigDbServer : SingleFileObject<ConfigDbServer>, IConnectionProvider
    {
	    private static ConfigDbServer _instance;

	    public static ConfigDbServer I => _instance ?? (_instance = new ConfigDbServer().Load());

	    /// <summary>
	    /// Not a ProtoMember, so it is never saved and always starts as a fresh connection.
	    /// </summary>
	    public ServerConnection BundledServerConnection = new ServerConnection();

        [ProtoMember(1)] public string BundledServerDatabaseName = "CalsaLia3";
        [ProtoMember(2)] public bool IsUsingCustomServer;
        [ProtoMember(3)] public ServerConnection CustomServerConnection;

        [ProtoMember(4)]
        public string CustomServerDatabaseName { get; set; }

        public ServerConnection ServerConnection => IsUsingCustomServer ? CustomServerConnection : BundledServerConnection;

        public string DatabaseName => IsUsingCustomServer ? CustomServerDatabaseName : BundledServerDatabaseName;

        /// <summary>
        /// The custom directory is used only if it is non-blank and its drive root exists. For
        /// example, a custom path on an unplugged drive falls back to the folder under the user's
        /// application data.
        /// </summary>
        public string DataDirectory => !String.IsNullOrWhiteSpace(CustomDataDirectory) && Directory.Exists(System.IO.Path.GetPathRoot(CustomDataDirectory)) 
	        ? CustomDataDirectory 
	        : String.Format("{0}\\CalsaLia\\h2ndb", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));

        [ProtoMember(5)] public string CustomDataDirectory;

        public override ConfigDbServer Load()
        {
	        string oldSaveFolder = Environment.CurrentDirectory + "\\Config\\DbServer.cg";

	        // The old file is moved only when nothing exists at Path yet, so a current settings
	        // file is never overwritten.
	        if (File.Exists(oldSaveFolder) && !File.Exists(Path))
	        {
		        File.Move(oldSaveFolder, Path);
	        }

	        return base.Load();
        }

        public ConfigDbServer SetCustomServer(ServerConnection serverConnection, string databaseName)
        {
            CustomServerConnection = serverConnection;
            CustomServerDatabaseName = databaseName;
            IsUsingCustomServer = true;
            return this;
        }
    }
}
