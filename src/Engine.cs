/*
 * Serializable record of a vehicle's engine limits. The constructor zeroes every field and the
 * upgrade methods add integer amounts to them.
 */
using UnityEngine;

using System;
[System.Serializable]

public class Engine
{



    public float minRPM;


    public float maxRpm;


    public float maxSpeed;



    public float maxEngineTorque;



    public float brakeTorque;

    public Engine()

    {

        minRPM = 0;



        maxRpm = 0;



        maxSpeed = 0;


        maxEngineTorque = 0;



        brakeTorque = 0;



    }

    public void UpgradeEngine(int amount)

    {

        maxEngineTorque += amount;

    }

    public void UpgradeRPM(int amount)

    {

        minRPM += amount;

        // maxRpm is rederived as seven times minRPM: minRPM 1000 plus 500 gives 1500 and maxRpm
        // 10500.
        maxRpm = 7 * minRPM;



    }

    public void UpgrademaxSpeed(int amount)

    {

        maxSpeed += amount;

    }


}
