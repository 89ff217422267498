/*
 * Each frame, spawns the prefab on the x axis at a Gaussian random value times four, until the
 * frame count passes 1000 and this object destroys itself.
 */
using UnityEngine;

public class GaussianRandomTest : MonoBehaviour
{
    public GameObject prefab;

    // Update is called once per frame
    void Update()
    {
        var position =
            new Vector3((float)(Utility.Code.GetGaussianRandom(0, 2, true) * 4), 0, 0);

        Instantiate(prefab, position, Quaternion.identity);


        if (Time.frameCount > 1000)
        {
            Destroy(gameObject);
        }
    }
}
