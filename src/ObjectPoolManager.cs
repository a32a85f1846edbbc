/*
 * Indexes the EZObjectPool components under this object by PoolName in Awake and exposes static
 * lookups, so spawners request objects by name through the Instance set there. Unknown names
 * return false and a null object rather than throwing.
 */
using UnityEngine;
using System.Collections.Generic;

    public class ObjectPoolManager : MonoBehaviour
    {
        private static ObjectPoolManager sInstance = null;
        public  static ObjectPoolManager Instance { get { return sInstance; } private set {} }

        public Dictionary< string, EZObjectPools.EZObjectPool > objectPoolTable;

        void Awake()
        {
		    sInstance = this;

            objectPoolTable = new Dictionary< string, EZObjectPools.EZObjectPool >();

            EZObjectPools.EZObjectPool[] objectPools = GetComponentsInChildren< EZObjectPools.EZObjectPool >();

            for( int i = 0; i < objectPools.Length; ++i )
            {
                // When a PoolName repeats, the first pool found keeps the key and the later one is
                // only logged.
                if ( !objectPoolTable.ContainsKey( objectPools[ i ].PoolName ) )
                {
                    objectPoolTable.Add( objectPools[ i ].PoolName, objectPools[ i ] );
                }
                else
                {
                    Debug.LogError( "Pool key값 중복있음" );
                }
            }
        }
	
        public static bool ContainsKeyTable( string name )
        {
            // Relies on Awake having already set Instance and built the table.
            return Instance.objectPoolTable.ContainsKey( name );
        }

		public static bool TryGetNextObject( string name, Vector3 pos, Quaternion rot, out GameObject obj )
        {
            if ( ContainsKeyTable( name ) )
            {
                return Instance.objectPoolTable[ name ].TryGetNextObject( pos, rot, out obj );
            }
            else
            {
                obj = null;
                return false;
            }
        }

        //현재 활성화되어 있는 풀을 모두 사라지게 만듬.
        public void AllDisable()
        {
            // Passes the request on to each registered pool's AllInActive.
            foreach(var pair in objectPoolTable)
            {
                pair.Value.AllInActive();
            }
        }
    }
