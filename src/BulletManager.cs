/*
 * Keeps a list of live bullets, runs each bullet's DontGoThroughThings on DoUpdate, and recycles a
 * bullet when it is removed; Init must run first because it creates the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletManager : MonoBehaviour
{    
    public static BulletManager Instance{get;private set;}

    public ArrayList mBulletList;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        mBulletList = new ArrayList();
    }

    public void DoUpdate()
    {
        for (int i = 0; i < mBulletList.Count; i++)
        {
            // Null entries are skipped rather than cast.
            if (mBulletList[i] != null)
                ((BulletBase)mBulletList[i]).DontGoThroughThings();
        }
    }

    public void AddBulletList(BulletBase bullet)
    {
        mBulletList.Add(bullet);
    }

    public void RemoveBullet(BulletBase bullet)
    {
        mBulletList.Remove(bullet);

        bullet.Recycle();
    }
}
