// Stand-in for the EZObjectPools plugin's pool component.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    // Instances are inactive children of the pool; when all are busy the pool grows by one, so it never runs dry.
    public class EZObjectPool : MonoBehaviour
    {
        public string PoolName;
        public GameObject Template;
        public int PoolSize;
        readonly List<GameObject> objects = new List<GameObject>();

        void Awake()
        {
            for (int i = 0; i < PoolSize; i++)
                AddObject();
        }

        GameObject AddObject()
        {
            var obj = Instantiate(Template, transform);
            obj.SetActive(false);
            objects.Add(obj);
            return obj;
        }

        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            objects.RemoveAll(o => o == null);
            obj = objects.Find(o => !o.activeSelf) ?? AddObject();
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return true;
        }

        public void AllInActive()
        {
            objects.RemoveAll(o => o == null);
            foreach (var obj in objects)
                obj.SetActive(false);
        }
    }
}
