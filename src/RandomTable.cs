/*
 * Picks a random table texture on enable, plus a floor texture to match it.
 */
using UnityEngine;

public class RandomTable : MonoBehaviour {

    public Renderer tabletex;
    public Texture[] tableTextures;
    public Renderer floortex;
    public Texture[] floorTextures;
    void OnEnable(){
        int t;
        // t covers every table texture index. Tables 1 and 3 share floor 1, and any t above 3
        // leaves the floor unchanged. Setting sharedMaterial changes every renderer that uses that
        // material.
        tabletex.sharedMaterial.mainTexture = tableTextures[t = Random.Range(0,tableTextures  .Length)];
        switch(t){
        case 0: {
                floortex.sharedMaterial.mainTexture = floorTextures[0];
            break;
        }
        case 1: case 3: {
                floortex.sharedMaterial.mainTexture = floorTextures[1];
            break;
        }
        case 2: {
                floortex.sharedMaterial.mainTexture = floorTextures[2];
            break;
        }
        }
    }

}
