using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class SimFuelConsumption : MonoBehaviour
{
	public bool isAI = false;
	public bool isUnlimitedFuel = false;
    public SimPropThrust simPropThrust;//null for jets
    public SimJetThrust simJetThrust;//null for props
    public SimHeliRotor simHeliRotor;
    public Rigidbody aircraftRigid;
    public GameObject[] dropTankRacks;
    public SimTurbineEngine simTurbineEngine;
    public float currentIntFuel;
    public float currentExtFuel;//from drop tank itself
    public float totalFuel;
    public float fuelPercent;
    public int refuelBonusXP ;
    public float emptyWeight = 9500f;
    public float maxIntFuel = 4500f;
    public float TSFC = 214.2f; //Thrust specific fuel consumption, in kg (fuel)per hour per kN (thrust)
    public float TSFC_wet = 214.2f; //Thrust specific fuel consumption, in kg (fuel)per hour per kN (thrust)
    public float flowRate_L_per_second;
    public float flowRate_kg_per_hour;
    public float flowRate_idle_kg_per_hour;
    public float fuelDensity = 0.81f;// kg per L http://en.wikipedia.org/wiki/Aviation_gasoline
    public ArrayList dropTanksList = new ArrayList();
    public Text txtFuelPercent;
    int initial_fuel_percent;
	public int XP_rewardMultiply = 1;

    void SetAIAircraft()
    {
		isAI = true;
    }

    void Start()
    { 
        if (!isAI) 
        {
            txtFuelPercent = FindObjectOfType<AdvancedTouchControlController>().textFuelPercent;

			if (GlobalNetwork.isUnlimitedFuel || GlobalNetwork.isNoFuelDisplay){
				txtFuelPercent.gameObject.SetActive(false);}
			else{
				txtFuelPercent.gameObject.SetActive(true);}
        }

        maxIntFuel /= GlobalDifficulty.fuelConsumptionScale;//allow a scaling when difficulty is higher
        if (!isAI)
        {
            Debug.Log("**************************** PLAYER FUEL LOAD : " + GlobalDifficulty.fuelLoad);
            currentIntFuel = maxIntFuel * GlobalDifficulty.fuelLoad;
        }
        else
        {
            Debug.Log("**************************** SET AI DEFAULT FUEL LOAD ");
            currentIntFuel = maxIntFuel ;
        }
        InvokeRepeating("SlowUpdate", 1f, 1f);
        Invoke("SlowStart", 5f);
        emptyWeight = aircraftRigid.mass;
        initial_fuel_percent = Mathf.RoundToInt(GlobalDifficulty.fuelLoad * 100f);
		if (isAI)
			aircraftRigid.mass = emptyWeight;
    }

    void SlowStart()
    {
        // AI aircraft keep the load their spawner gave them (SetFuelLoadPercent).
        if (!isAI)
            currentIntFuel = maxIntFuel * GlobalDifficulty.fuelLoad;

        foreach (GameObject go in dropTankRacks)
        {
			go.BroadcastMessage("DropTankIden", this.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }

    IEnumerator ReLoad()
    {
        dropTanksList.Clear();
        yield return new WaitForSeconds(3);
        SlowStart();

    }

    int temp;
    void ReFuel()
    {
		if (!isAI && refuelBonusXP > 0)
        {
            temp = refuelBonusXP;
            Invoke("ApplyRefuelBonus", 5f);
        }
        currentIntFuel = maxIntFuel ;
    }

    void SetFuelLoadPercent(float _fuelLoadPercent)
    {
		Debug.Log("********************************** SET AI FUEL LOAD ******************************** " );
        currentIntFuel = currentIntFuel * _fuelLoadPercent / 100f;
    }

	public static string strBonus = "Refuel & Reload Bonus: " ;
    void ApplyRefuelBonus()
    {
		if (isAI)
			return;
        GameObject.FindObjectOfType<NaviText>().BroadcastMessage("showText",strBonus + temp.ToString() + " XP");

        GlobalGameSession.my_completion_bonus += temp;
        GlobalGameSession.save();

        MapPanelController.UpdateTotalReceivedBonus();
	}

    void DropTankReply(SimFuelDropTank dropTank)
    {
        if (!dropTanksList.Contains(dropTank))
        {
            dropTanksList.Add(dropTank);
        }
        currentExtFuel = 1;
    }

    void SlowUpdate()
    {
		if (GlobalNetwork.isUnlimitedFuel || isUnlimitedFuel)
			return;
		
        aircraftRigid.mass = emptyWeight + currentIntFuel * fuelDensity * GlobalDifficulty.fuelConsumptionScale;

		if (isAI)
			return;

		if (txtFuelPercent)
		{
			txtFuelPercent.text = string.Format("{0:0.0}%", fuelPercent);
			MapPanelController.strRefuelBonus = strBonus + refuelBonusXP.ToString() + " XP\n";
		}
        //engine thrust
        if (simJetThrust) 
		{
			if (simTurbineEngine.afterBurner) {
				flowRate_kg_per_hour = simJetThrust.engineThrust / 1000f * TSFC_wet;
			} else {
		 flowRate_kg_per_hour = simJetThrust.engineThrust / 1000f * TSFC;
			}
		}

        if (simPropThrust)
            flowRate_kg_per_hour = simPropThrust.enginePowerHP * simTurbineEngine.enginePercent * TSFC * 0.453592f;// TSFC = lb/hr/hp * 0.453592f-> kg/hr/hp

        if (simHeliRotor)
            flowRate_kg_per_hour = simHeliRotor.liftForce * TSFC / 2f;

        if (flowRate_kg_per_hour < flowRate_idle_kg_per_hour)
        {
            if (simTurbineEngine.engineON)
                flowRate_kg_per_hour = flowRate_idle_kg_per_hour;
            else
                flowRate_kg_per_hour = 0;
        }

        flowRate_L_per_second = flowRate_kg_per_hour / fuelDensity / 3600f;
		//cut fuel from ext tank
		int dropCount = dropTanksList.Count;
		if (currentExtFuel > 0){
			currentExtFuel = 0;
			for (int i = 0; i < dropTanksList.Count; i++) 
			{
				SimFuelDropTank _temp = (SimFuelDropTank)dropTanksList [i];
				if (_temp) 
				{
					_temp.currentFuel_L = _temp.currentFuel_L - flowRate_L_per_second / dropCount;
					currentExtFuel = currentExtFuel + _temp.currentFuel_L;
				}
			}
		}//cut from int tank
		else if (currentIntFuel > 0) 
		{
			currentIntFuel = currentIntFuel - flowRate_L_per_second;
		}
		else 
		{
			simTurbineEngine.BroadcastMessage ("EngineOff");
		}

        totalFuel = currentIntFuel + currentExtFuel;
        fuelPercent = (totalFuel / maxIntFuel) * 100f;
		refuelBonusXP = (initial_fuel_percent - (Mathf.RoundToInt(fuelPercent))) * ((10*XP_rewardMultiply));
		if (refuelBonusXP < 250) {
			refuelBonusXP = 0;}
		if (refuelBonusXP > 2000) {
			refuelBonusXP = 2000;}
    }

}
