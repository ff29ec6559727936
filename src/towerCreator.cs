using UnityEngine;

/// <summary>
/// Handles tower placement and tower menus from the mouse position. A left click raycasts only
/// layer 3 and, on an object tagged "towerZone", buys and places a tower. E raycasts only layer 9
/// and toggles the towerMenu of the object hit.
/// </summary>
public class towerCreator : MonoBehaviour
{

    public GameObject _tower;
    [SerializeField] private Transform folderTower;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;   
              

            int layer = 1 << 3;
            
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layer))
            {
                if (hit.transform.gameObject.tag == "towerZone")
                {
                    // The cost is passed negated to ChangeMoney, and the tower is built only when
                    // that call returns true.
                    if (GestionArgent.ChangeMoney(-_tower.GetComponent<towerBase>().GetValue()) == true)
                    {

                        //creation de la tour 
                        Vector3 towerPosition = hit.collider.bounds.center;
                        // The tower sits 0.5 units above the center of the hit collider's bounds,
                        // takes the zone's rotation and is parented to folderTower.
                        towerPosition.y += 0.5f;
                        Instantiate(_tower, towerPosition, hit.transform.rotation,folderTower);
                    
                    }
                }

            }
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
        

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            int layer = 1 << 9;    

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layer))
            {   
                towerMenu _menu=hit.transform.gameObject.GetComponent<towerMenu>();

                if(_menu.isOpen()==false){

                    _menu.openMenu();
                    
                }else{
                    _menu.closeMenu();

                }
            }

            
        }

    }
}
