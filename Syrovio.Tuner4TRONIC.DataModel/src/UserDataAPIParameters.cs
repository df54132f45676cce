using Newtonsoft.Json;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Class for User Data API Parameters
    /// </summary>
    public class UserDataAPIParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserDataAPIParameters"/> class.
        /// </summary>
        /// <param name="mode">gets the mode</param>
        /// <param name="toolName">gets the tool name</param>
        /// <param name="toolVersion">gets the tool version</param>
        /// <param name="hostID">gets the host Id</param>
        public UserDataAPIParameters(int mode, string toolName, string toolVersion, string hostID)
        {
            // These properties are get-only, so the constructor is the only place they are set.
            // The JsonProperty names are the keys written to the request body.
            this.Mode = mode;
            this.Tool_version = toolVersion;
            this.Tool_name = toolName;
            this.Hostid = hostID;
        }

        /// <summary>
        /// Gets the mode.
        /// </summary>
        [JsonProperty("mode")]
        public int Mode { get; }

        /// <summary>
        /// Gets the tool name.
        /// </summary>
        [JsonProperty("tool_name")]
        public string Tool_name { get; }

        /// <summary>
        /// Gets the tool version.
        /// </summary>
        [JsonProperty("tool_version")]
        public string Tool_version { get; }

        /// <summary>
        /// Gets the host Id.
        /// </summary>
        [JsonProperty("hostid")]
        public string Hostid { get; }
    }
}
