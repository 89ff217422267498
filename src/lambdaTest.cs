using DG.Tweening;
using System.Linq;
using UniRx;
using UnityEngine;

public class lambdaTest : MonoBehaviour {
    private int a;
	// Use this for initialization
	void Start () {
        a = 100;
        // The callback reads the field at run time, 300 frames later, so it logs 200, not 100.
        Observable.TimerFrame(300)
            .Take(1)
            .Subscribe(p => { Debug.Log(a); });

        a = 200;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
