/*
 * Configuration root holding a list of authentication entries, a list of credential entries and
 * two file location settings.
 */
using System.Collections.Generic;

namespace P1SyvonixDTO.Config
{
 public class ConfigJson
    {
        public List<Authentication> Authentication { get; set; }
        public List<Credential> Credential { get; set; }
        public string TemporarySaveLocation { get; set; }
        public string SeedValueFileLocation { get; set; }
    }
}
