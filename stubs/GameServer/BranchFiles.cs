// Game server stand-in: the contents of the branch/CDN files (region check XML, version.gvs, patch list, game data).
using System;
using System.Buffers.Binary;
using System.IO;
using System.Security;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>
	/// Builds what GameLaunchTool.processBranchInfo_Region / processBranchInfo_Version_Parsing and
	/// PatchMgr.processPatch read. The region is allowed (result_value 1) and the android entry lists
	/// the client's own bundle version, so the client's gates pass because it is current; a client of
	/// another version still fails them.
	/// </summary>
	public class BranchFiles
	{
		readonly GameServerHost _host;

		public BranchFiles(GameServerHost host)
		{
			_host = host;
		}

		/// <summary>host:port the client puts between "http://" and "/version/version.gvs".</summary>
		public string CdnRoot { get { return GameServerHost.Address + ":" + _host.HttpPort; } }

		/// <summary>mcc_check_v2.php: result_value 1 means the region may connect.</summary>
		public string RegionCheckXml()
		{
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<mcc>"
				+ "<result_value>1</result_value>"
				+ "<cloud_url>" + SecurityElement.Escape(GameServerHost.Address) + "</cloud_url>"
				+ "<cdn_url>" + SecurityElement.Escape(CdnRoot) + "</cdn_url>"
				+ "</mcc>\n";
		}

		/// <summary>
		/// version.gvs: one android entry of kind "live" (the kind that takes server_url/server_port)
		/// pointing at the lobby port, with the patch folder as cdn_url.
		/// </summary>
		public string VersionGvsJson()
		{
			var entry = new JsonObject
			{
				["os"] = "android",
				["version"] = new JsonArray(CurrentBundleVersion.BundleVersion),
				["kind"] = "live",
				["cdn_url"] = CdnServer.PatchPath,
				["server_url"] = GameServerHost.Address,
				["server_port"] = _host.TcpPort.ToString(),
			};
			return new JsonArray(entry).ToJsonString();
		}

		/// <summary>
		/// AssetList.json: the asset bundle version the client was built with and the bundles to
		/// download. The project has no asset bundles, so the list is empty.
		/// </summary>
		public string AssetListJson()
		{
			var list = new JsonObject
			{
				["ver"] = CurrentAssetBundleVersion.AssetBundleVersion,
				["list"] = new JsonArray(),
			};
			return list.ToJsonString();
		}

		/// <summary>gamedata_version.json: the leading Int64 of each served data file (0 when missing).</summary>
		public string GameDataVersionJson()
		{
			var versions = new JsonObject
			{
				["gamedata_version"] = ReadVersion("GameData.bytes"),
				["stringdata_version"] = ReadVersion("StringData.bytes"),
			};
			return versions.ToJsonString();
		}

		/// <summary>A file of the game data folder by its plain name, or null.</summary>
		public byte[] ReadPatchFile(string name)
		{
			if (string.IsNullOrEmpty(name) || name != Path.GetFileName(name) || name.StartsWith(".", StringComparison.Ordinal))
				return null;
			string path = Path.Combine(_host.DataDir, name);
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		long ReadVersion(string name)
		{
			string path = Path.Combine(_host.DataDir, name);
			if (!File.Exists(path))
				return 0;
			byte[] head = new byte[8];
			using (FileStream fs = File.OpenRead(path))
			{
				if (fs.Read(head, 0, 8) < 8)
					return 0;
			}
			return BinaryPrimitives.ReadInt64LittleEndian(head);
		}
	}
}
