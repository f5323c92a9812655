/*
 * On start, lays a 2W by 2H grid of randomly chosen ground pieces around the spawner, one unit
 * apart, and stacks two random wall pieces above each border cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneSpawner : MonoBehaviour
{
    public List<GameObject> Grounds;
    public List<GameObject> Walls;
    public int W;
    public int H;
    // Start is called before the first frame update
    void Start()
    {
        for (int i = -W; i < W; i++)
        {
            for(int j =-H; j < H; j++)
            {
                int ii = Random.Range(0, Grounds.Count);
                Instantiate(Grounds[ii], transform.position + Vector3.forward * j + Vector3.left * i, transform.rotation);
                // This is the border test. With W = H = 2, the 16 cells include 12 border cells,
                // which gives 24 wall pieces at heights 1 and 2.
                if(i == W-1 || j == H-1 || i == -W || j == -H)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        int ll = Random.Range(0, Walls.Count);
                        Instantiate(Walls[ll], transform.position + Vector3.forward * j + Vector3.left * i + Vector3.up*(k+1), transform.rotation);
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
