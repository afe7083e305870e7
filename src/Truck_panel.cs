using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On each garage truck panel: stores its truck's price and shows whether the truck is for sale,
/// owned or selected.
/// </summary>
public class Truck_panel : MonoBehaviour
{
	// 1-based, as truck_panels[truckid-1]
	public int truckid=1;
	public int price=0;
	
	void Start () 
	{
		PlayerPrefs.SetInt("truck_no"+truckid+"price",price);
		// A new player owns truck 1 and drives it.
		if(truckid==1 && !PlayerPrefs.HasKey("truck_no1available")){
			PlayerPrefs.SetString("truck_no1available","true");
			PlayerPrefs.SetString("truck_no1selected","true");
		}
	}
	
	// Runs while the panel is shown, so it is right whenever it is.
	void Update () 
	{
		if(PlayerPrefs.GetString("truck_no"+truckid+"selected")=="true"){
			GetComponent<Text>().text="SELECTED";
		}else if(PlayerPrefs.GetString("truck_no"+truckid+"available")=="true"){
			GetComponent<Text>().text="OWNED";
		}else{
			GetComponent<Text>().text="PRICE : "+price;
		}
	}
	
	void OnTruckbuy(){
		Update();
	}
	
	void OnTruckSelect(){
		Update();
	}
}
