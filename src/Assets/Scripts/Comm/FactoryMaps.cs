using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Models;
using Newtonsoft.Json;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// The factory's own maps (厂家图库), kept in ConfigFolderPath + LocalFactoryMapsFileName. A new
    /// instance starts from the saved list, or empty when nothing has been saved.
    /// </summary>
    public class FactoryMaps
    {
        public List<MapData> productList = new List<MapData>();

        public FactoryMaps()
        {
            string path = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalFactoryMapsFileName;
            if (File.Exists(path))
            {
                JsonConvert.PopulateObject(File.ReadAllText(path), this);
            }
        }

        public void SyncFactoryMaps()
        {
            File.WriteAllText(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalFactoryMapsFileName, JsonConvert.SerializeObject(this));
        }
    }
}
