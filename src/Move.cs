using UnityEngine;

/// <summary>
/// Each frame, Z, Q, D and S move the object by _speed along its own local axes, per frame and not
/// scaled by time. While the right mouse button is held, the mouse turns it.
/// </summary>
public class Move : MonoBehaviour
{
    [SerializeField] private float _speed;
    [SerializeField] private float _speedRotation;
    [SerializeField] private Transform _head;


    void Update()
    {
        if (Input.GetKey(KeyCode.Z))
        {
            // Translation
            transform.Translate(_speed * Vector3.forward);
        }
        if (Input.GetKey(KeyCode.Q))
        {
            // Translation
            transform.Translate(_speed * Vector3.left);
        }
        if (Input.GetKey(KeyCode.D))
        {
            // Translation
            transform.Translate(_speed * Vector3.right);
        }
        if (Input.GetKey(KeyCode.S))
        {
            // Translation
            transform.Translate(_speed * Vector3.back);
        }

        if(Input.GetMouseButton(1))
        {
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;

            float mouseX = Input.GetAxis("Mouse X");
            float mouseY = Input.GetAxis("Mouse Y");

            // Mouse Y feeds pitch and negated mouse X feeds yaw; after the subtraction below,
            // moving the mouse right raises yaw and moving it up lowers pitch.
            Vector3 mouvement = new Vector3(mouseY, mouseX * -1.0f, 0);

            Vector3 rotation = new Vector3(_head.eulerAngles.x, transform.eulerAngles.y, _head.eulerAngles.z) - (mouvement * _speedRotation);
            
            rotation = new Vector3(rotation.x, rotation.y, 0);

            // The body keeps only the yaw, while _head takes both pitch and yaw with roll cleared.
            transform.eulerAngles = new Vector3(0f, rotation.y, 0f);
            _head.eulerAngles = rotation;

        }
        if(Input.GetMouseButtonUp(1))
        {
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
        }
    }
}
