using UnityEngine;

public class towerMenu : MonoBehaviour
{
    /// <summary>
    /// The tower's menu panel, a child hidden at first.
    /// </summary>
    [SerializeField] private GameObject _menu;

    public bool isOpen()
    {
        return _menu.activeSelf;
    }

    public void openMenu()
    {
        _menu.SetActive(true);
    }

    public void closeMenu()
    {
        _menu.SetActive(false);
    }
}
