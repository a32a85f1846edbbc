/*
 * Spawns map segments ahead of the camera as it climbs. OnEnable places one middle segment at y
 * 2.5, then a coroutine checks the camera every frame. Once the camera has moved up past 5 units
 * below the next spawn height, it places a segment there with random 180-degree flips and raises
 * that height by 5. Segment kinds alternate side, middle, side and so on, starting with side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageManager : MonoBehaviour {
    private static StageManager sInstance;
    public static StageManager Instance {
        get {
            return sInstance;
        }
        private set {

        }
    }

    [SerializeField]
    private Submarine player;

    [SerializeField]
    private Transform cameraTrans;

    public GameObject[] spawnMiddleSrcs;
    public GameObject[] spawnSideObjSrcs;

    private EMAPTYPE nextMapType;

    private List<GameObject> mapList = new List<GameObject>();

    private void Awake() {
        sInstance = this;
    }

    private void OnEnable() {
        SpawnStart();
    }

    private void SpawnStart() {
        nextMapType = EMAPTYPE.SIDE;

        GameObject obj = null;
        SpawnMapMiddle(new Vector3(0, 2.5f, 0), Quaternion.identity, out obj);

        StartCoroutine(SpawnCoroutine());
    }

    private void SpawnMapSide(Vector3 pos, Quaternion rot, out GameObject newObj) {
        newObj = null;

        // Index 0 of each source array is never instantiated; drawing it leaves that slot empty,
        // so slot 0 works as a chance of no segment.
        int index = Random.Range(0, spawnSideObjSrcs.Length);
        if (index == 0) {
            return;
        }

        newObj = Instantiate(spawnSideObjSrcs[index], pos, rot);
    }

    private void SpawnMapMiddle(Vector3 pos, Quaternion rot, out GameObject newObj) {
        newObj = null;

        int index = Random.Range(0, spawnMiddleSrcs.Length);
        if (index == 0) {
            return;
        }

        newObj = Instantiate(spawnMiddleSrcs[index], pos, rot);
    }

    private IEnumerator SpawnCoroutine() {
        yield return null;

        Vector3 prevCameraPos = cameraTrans.position;

        // Next spawn height. For example, camera y 2.6 is above 7.5 - 5, so a segment spawns at
        // 7.5 and the next target becomes 12.5.
        float targetPosY = 7.5f;
        while (true) {
            Vector3 cameraPos = cameraTrans.position;

            // Only upward camera movement can trigger a spawn; frames where the camera is still or
            // falling are ignored.
            if (prevCameraPos != cameraPos && cameraPos.y > prevCameraPos.y) {
                if (cameraPos.y > targetPosY - 5) {
                    float rotX = 0;
                    float rotY = 0;

                    // Each axis flips independently with a 50% chance, giving four possible
                    // orientations.
                    if (Random.Range(0, 2) == 0) {
                        rotX = 180;
                    }
                    if (Random.Range(0, 2) == 0) {
                        rotY = 180;
                    }

                    Quaternion newRot = Quaternion.Euler(rotX, rotY, 0);

                    GameObject newObj = null;

                    // Each spawn sets the opposite kind for the next one, even when the drawn
                    // index left the slot empty.
                    switch (nextMapType) {
                        case EMAPTYPE.MIDDLE:
                            SpawnMapMiddle(new Vector3(0, targetPosY, 0), newRot, out newObj);
                            nextMapType = EMAPTYPE.SIDE;
                            break;
                        case EMAPTYPE.SIDE:
                            SpawnMapSide(new Vector3(0, targetPosY, 0), newRot, out newObj);
                            nextMapType = EMAPTYPE.MIDDLE;
                            break;
                    }

                    targetPosY += 5;
                }
            }

            prevCameraPos = cameraTrans.position;

            yield return null;
        }
    }

    private void Reset() {
        for (int i = 0; i < mapList.Count; i++) {
            Destroy(mapList[i]);
        }

        mapList.Clear();
    }
}
