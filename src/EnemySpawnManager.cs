/*
 * Singleton that generates enemies as the camera climbs. SpawnStart resets enemyLevel and restarts
 * two coroutines. ColorCheck keeps currColor, the tint enemies read, in step with height.
 * SpawnCheck lays out enemy rows 2 units apart, places a boss every 38 units and raises
 * enemyLevel, which scales enemy counts and hit points. Objects come from ObjectPoolManager by
 * pool name and stay in spawnObjectList until EnemyHealth.Die removes them or GameOver kills and
 * clears them all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class EnemySpawnManager : MonoBehaviour 
{
	public static EnemySpawnManager Instance;

	[SerializeField]
	private Transform cameraTrans;

	private Color[] colors;

	public Color currColor;

	private const int posSize = 5;

	public int enemyLevel;

	public float myHeightRatio;

	private List<GameObject> spawnObjectList = new List<GameObject>();
	private List<string> bossObjPoolName = new List<string>();

	public float offsetY = 0.2f;

	private float[] posX = new float[posSize];

	private List<int> overlapCheck = new List<int>();

	void Awake()
	{
		Instance = this;

		// Five spawn columns at x = -2, -1, 0, 1 and 2.
		for(int i=0; i<posSize; i++)
		{
			posX[i] = -2f + i;
		}

		// Eight colour stops, blended across heights 0..600 by ColorCheck.
		colors = new Color[8];

		colors[0] = myColor.GetColor(228, 0, 18, 255);
		colors[1] = myColor.GetColor(255, 127, 0, 255);
		colors[2] = myColor.GetColor(255, 194, 0, 255);
		colors[3] = myColor.GetColor(2, 165, 2, 255);
		colors[4] = myColor.GetColor(58, 232, 232, 255);
		colors[5] = myColor.GetColor(20, 98, 224, 255);
		colors[6] = myColor.GetColor(116, 0, 206, 255);
		colors[7] = myColor.GetColor(89, 89, 89, 255);
	}

	// Use this for initialization
	void Start () 
	{
		enemyLevel = 1;
	}

	//게임오버시 모든 에너미를 지우는 함수.
	public void AllSpawnDelete()
	{
		// Deactivates every listed object without clearing the list.
		foreach(var obj in spawnObjectList)
			obj.SetActive(false);
	}

	public void GameOver()
	{
		foreach(var obj in spawnObjectList)
		{
			if(obj.activeSelf)
			{
				Enemy enemy = obj.GetComponent<Enemy>();
				if(enemy != null)
				{
					enemy.GameOverDie();
				}
			}
		}
		// Cleared only after GameOverDie has been started on each active enemy; their delayed
		// death coroutines keep running on their own.
		spawnObjectList.Clear();

		StartCoroutine(GameOverSoundSync());
	}

	IEnumerator GameOverSoundSync()
	{
		yield return new WaitForSeconds(2.5f);
		AudioManager.Instance.PlaySFX("enemy_gameover");
	}

	public void SpawnStart()
	{
		enemyLevel = 1;

		// Stopping by name works here because the coroutines are also started by name, so a repeat
		// call restarts them instead of running two copies.
		StopCoroutine("SpawnCheck");
		StartCoroutine("SpawnCheck");

		StopCoroutine("ColorCheck");
		StartCoroutine("ColorCheck");
	}

	IEnumerator ColorCheck()
	{
		WaitForSeconds wait = new WaitForSeconds(0.2f);
		while(true)
		{
			float nextSpawnPosY = cameraTrans.position.y + 5;
			// Example: a camera at y = 295 gives 300 and a ratio of 0.5; InverseLerp clamps
			// heights above 600 to a ratio of 1.
			myHeightRatio = Mathf.InverseLerp(0f, 600f, nextSpawnPosY);
			currColor = myColor.LerpArray(myHeightRatio, colors);
			yield return wait;
		}
	}

	IEnumerator SpawnCheck()
	{
		int countBossSpawnCount = 1;

		float nextSpawnPosY = cameraTrans.position.y + 5.5f;
		float prevCameraPos = cameraTrans.position.y;

		bossObjPoolName.Clear();
		bossObjPoolName.Add("BossDown");
		bossObjPoolName.Add("BossExplosion");

		while(true)
		{
		// prevCameraPos is set only once, so rows start only after the camera has left its
		// starting height. From then on, a row is added each frame while the next row is less than
		// 6.5 units above the camera.
		if(prevCameraPos != cameraTrans.position.y && nextSpawnPosY - 6.5f < cameraTrans.position.y)
		{
		// With countBossSpawnCount = 1, normal rows fill y < 33 and rows from 33 to under 38 get
		// no normal enemies. The first row at or past 38 holds the boss, and the threshold then
		// moves to 76.
		if (nextSpawnPosY >= countBossSpawnCount * 38f)
		{
			SpawnBoss(nextSpawnPosY);
			if(PlayerInfo.Instance.myData.isMusicOn)
			{
				BGMManager.Instance.CrossFadeBGM("bgm_ingame_boss", 0.3f);	
			}
			countBossSpawnCount++;
		}
		else if(nextSpawnPosY < countBossSpawnCount * 38f - 5f)
		{
			Spawn(nextSpawnPosY, EENEMYTYPE.NORMAL);
		}

		// From level 4, each row also has a 45% chance of follow enemies, boss rows included.
		if(enemyLevel > 3 && Random.value <= 0.45f)
			Spawn(nextSpawnPosY, EENEMYTYPE.FOLLOW);

		nextSpawnPosY += 2f;
		// Levels rise at camera heights 15, 30, 45 and so on, at most one level per row.
		if(cameraTrans.position.y >= 15 * enemyLevel)
		{
			enemyLevel++;
		}
		
		// The boss pool widens after the first, fourth and seventh bosses; the count-2 branch
		// rebuilds the same list on every row until the next boss.
		if(countBossSpawnCount == 2)
		{
			bossObjPoolName.Clear();
			bossObjPoolName.Add("BossDown");
			bossObjPoolName.Add("BossExplosion");
			bossObjPoolName.Add("BossDiagonal");
			bossObjPoolName.Add("BossCross");
			bossObjPoolName.Add("BossDirect");
		}
		else if(countBossSpawnCount == 5)
		{
			bossObjPoolName.Clear();
			bossObjPoolName.Add("BossDiagonal");
			bossObjPoolName.Add("BossCross");
			bossObjPoolName.Add("BossDirect");
			bossObjPoolName.Add("BossLaser");
			bossObjPoolName.Add("BossRadial");
			bossObjPoolName.Add("BossDigDir");
		}
		else if(countBossSpawnCount == 8)
		{
			bossObjPoolName.Clear();
			bossObjPoolName.Add("BossDirect");
			bossObjPoolName.Add("BossLaser");
			bossObjPoolName.Add("BossRadial");
			bossObjPoolName.Add("BossDigDir");
		}
		}
		
			yield return null;
		}
	}

	private void SpawnBoss(float y)
	{
		Vector3 pos = new Vector3(0, y, 0);
		GameObject newObj = null;

		int objPoolIndex = Random.Range(0, bossObjPoolName.Count);
		string poolName = bossObjPoolName[objPoolIndex];
		// Integer Random.Range excludes its upper bound, so BossRadial becomes BossRadial01, 02 or
		// 03.
		if(poolName == "BossRadial")
		{
			switch(Random.Range(1,4))
			{
			case 1: poolName += "01"; break;
			case 2: poolName += "02"; break;
			case 3: poolName += "03"; break;
			}
		}

		if(ObjectPoolManager.TryGetNextObject(poolName, pos, Quaternion.identity, out newObj))
		{
			EnemyHealth hp = newObj.GetComponent<EnemyHealth>();
			// Boss health is 30 per level, for example 120 at level 4.
			hp.SetHp(30 * enemyLevel);
			spawnObjectList.Add(newObj);
		}
	}

	private void Spawn(float y, EENEMYTYPE enemyType)
	{
		//중복X생성 체크
		overlapCheck.Clear();

		int spawnEnemyCount = 0;
		if(enemyType == EENEMYTYPE.NORMAL)
		{
			// Integer Random.Range excludes its maximum, so counts are 1 below level 2, 1–2 below
			// level 4, 1–3 below level 6, and 1–4 after that.
			if(enemyLevel < 2)
				spawnEnemyCount = Random.Range(1, 2);
			else if(enemyLevel < 4)
				spawnEnemyCount = Random.Range(1, 3);
			else if(enemyLevel < 6)
				spawnEnemyCount = Random.Range(1, 4);
			else
				spawnEnemyCount = Random.Range(1, 5);
		}

		if(enemyType == EENEMYTYPE.FOLLOW)
		{
			if(enemyLevel <= 6)
				spawnEnemyCount = Random.Range(1, 2);
			else if(enemyLevel <= 8)
				spawnEnemyCount = Random.Range(1, 3);
			else if(enemyLevel <= 11)
				spawnEnemyCount = Random.Range(1, 4);
			else
				spawnEnemyCount = Random.Range(1, 5);
		}

		//파워스피드를 생성하기위한 체크
		float powerSpeedPar = Random.Range(0f, 100f);
		bool isSpawnPowerSpeed = false;
		// Only normal rows get the fuel item, 25% of the time. Because the count never exceeds 4
		// of the 5 columns, a free column is left for it and the search loop below ends.
		if(powerSpeedPar < 25f && spawnEnemyCount <= 4)
		{
			if(enemyType == EENEMYTYPE.NORMAL)
				isSpawnPowerSpeed = true;
		}

		for(int i=0; i<spawnEnemyCount; i++)
		{
			int result = 0;
			// Re-rolls until an unused column is found, so enemies in one row never share a
			// column.
			do{
				result = Random.Range(0, posX.Length);
			}while(overlapCheck.Contains(result));

			overlapCheck.Add(result);

			float yOffset = Random.Range(-offsetY, offsetY);
			Vector3 pos = new Vector3(posX[result] + Random.Range(-0.25f, 0.25f), yOffset + y, 0 );
			GameObject newObj = null;
			SpawnEnemy(enemyType, pos, Quaternion.identity, out newObj);
			if(newObj != null)
			{
				Enemy enemy = newObj.GetComponent<Enemy>();

				if(enemy)
					enemy.SpawnSetting();

				// This dereferences enemy after the null test, so every pooled enemy prefab needs an
				// Enemy component.
				if(enemy.myEnemyType == EENEMYTYPE.NORMAL)
				{
					// Normal enemies get a random size of 0.4–1.5 and 7 hit points per level.
					// Follow enemies are fixed at 0.4 and get half that, for example 14 at level
					// 4.
					float rand = Random.Range(0.4f, 1.5f);
					newObj.transform.localScale= new Vector3(rand,rand,rand);
					enemy.SetHp(7 * enemyLevel);
				}
				else if(enemy.myEnemyType == EENEMYTYPE.FOLLOW)
				{
					float rand = 0.4f;
					newObj.transform.localScale= new Vector3(rand,rand,rand);
					enemy.SetHp(7 * enemyLevel * 0.5f);
				}
			}
		}

		//파워스피드 아이템 생성.
		if(isSpawnPowerSpeed)
		{
			int result = 0;
			do{
				result = Random.Range(0, posX.Length);
			}while(overlapCheck.Contains(result));

			float yOffset = Random.Range(-offsetY, offsetY);
			Vector3 pos = new Vector3(posX[result] + Random.Range(-0.25f, 0.25f), yOffset + y, 0 );
			GameObject newObj = null;

			ObjectPoolManager.TryGetNextObject("FuelItem", pos, Quaternion.identity, out newObj);
		}
	}

	void SpawnEnemy( EENEMYTYPE enemyType, Vector3 pos, Quaternion rot, out GameObject newObj )
	{
		string poolName = string.Empty;

		switch ( enemyType )
		{
		case EENEMYTYPE.NORMAL:
			// Normal enemies come from the EnemyBar or Enemy pool with equal odds.
			if ( Random.value <= 0.5f )
			{
				poolName = "EnemyBar";
			}
			else
			{
				poolName = "Enemy";
			}
			break;

		case EENEMYTYPE.WORM:
			poolName = "EnemyWorm";
			break;

		case EENEMYTYPE.FOLLOW:
			poolName = "EnemyFollow";
			break;

		case EENEMYTYPE.SCALE:
			poolName = "EnemyScale";
			break;		

		case EENEMYTYPE.SHOOT:
			poolName = "EnemyShoot";
			break;
		}

		// Only objects the pool actually hands out are tracked; otherwise newObj stays null and
		// Spawn skips it.
		if(ObjectPoolManager.TryGetNextObject(poolName, pos, rot, out newObj))
			spawnObjectList.Add(newObj);
	}

	public void RemoveEnemyListMe(GameObject enemyObj)
	{
		// Does nothing for objects that are no longer listed, such as after GameOver has cleared
		// the list.
		if(spawnObjectList.Contains(enemyObj))
			spawnObjectList.Remove(enemyObj);
	}
}
