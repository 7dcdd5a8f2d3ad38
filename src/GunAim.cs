/*
 * Aims a pivot toward the mouse in the world plane z = 0. Each frame, Update recomputes the aim
 * direction, sets OnLeft, rotates the pivot and draws the aim line. RayCast reuses the same
 * direction with _lineEnd as range against the enemy layer, so the drawn line and the hit test
 * cover the same span.
 */
using UnityEngine;

public class GunAim : MonoBehaviour
{
    [SerializeField]
    private float _lineStart;
    [SerializeField]
    private float _lineEnd = 20f;

    [SerializeField]
    private Transform _pivot;

    [SerializeField]
    private LineRenderer _lineRenderer;

    [SerializeField]
    private LayerMask _enemyLayer;

    private Vector2 GetAimDirection()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Intersects the mouse ray with the plane z = 0: an origin at z = -10 with direction z = 1
        // gives distance 10.
        float distance = (0 - ray.origin.z) / ray.direction.z;

        Vector3 mouseWorldPosition = ray.GetPoint(distance);
        return (mouseWorldPosition - _pivot.position).normalized;
    }

    public bool OnLeft { get; private set; }

    private void Start()
    {

    }

    public RaycastHit2D RayCast()
    {
        return Physics2D.Raycast(_pivot.position, GetAimDirection(), _lineEnd, _enemyLayer);
    }

    private void Update()
    {
        Vector2 delta = GetAimDirection();
        OnLeft = delta.x < 0;
        // Atan only covers -90 to 90 degrees, so 180 is added when aiming left; direction (-1, 0)
        // gives 0 + 180 = 180.
        float angle = 180 / Mathf.PI * Mathf.Atan(delta.y / delta.x) + (OnLeft ? 180 : 0);
        _pivot.eulerAngles = new Vector3(0f, 0f, angle);


        // The line runs along the aim from _lineStart to _lineEnd units out from the pivot.
        _lineRenderer.SetPosition(0, (Vector3) (delta.normalized * _lineStart) + _pivot.position);
        _lineRenderer.SetPosition(1, (Vector3) (delta.normalized * _lineEnd) + _pivot.position);
    }
}
