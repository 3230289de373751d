using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.

/// <summary>
/// Fills the info panel from one AircraftInfo and keeps no state of its own between calls.
/// </summary>
public class DataPanelManager : MonoBehaviour {
    public Image AircraftImage;			//The image of the aircraft.
	public Text DescriptionText;		//Description text for the aircraft.
	public Text DescriptionHeader;		//The name of the aircraft.
	public Text SpecText;				//The specification of the aircraft
	public Text SpecHeader;				//The header of the specification.
	
	/// <summary>
	/// SpecHeader is not set here, so it keeps whatever text it already shows.
	/// </summary>
	public void DataPanelChange(AircraftInfo aircraft){		//Called when a new aircraft is selected.
		AircraftImage.sprite = aircraft.aircraftImage;		//Change the image of the aircraft.
		DescriptionText.text = aircraft.description;		//Change the description of the aircraft.
		DescriptionHeader.text = aircraft.aircraftName;		//Change the header to the aircraft name.
		SpecText.text = aircraft.spec;						//Change the spec to the specification of the aircraft.
	}
}
