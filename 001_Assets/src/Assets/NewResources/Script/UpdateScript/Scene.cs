/*
 * The JSON shape of an update file: a version string and its asset list.
 */
using System.Collections.Generic;

public class Scene
{
    public string Ver { get; set; }

    public List<Asset> AssetList { get; set; }
}
