using UnityEngine;

public class itemfire : MonoBehaviour
{

	//Type item: Ball fire 1 bay tới mục tiêu và nổ radius, còn lại là Hook fire kéo dài
	public int typeItemFire;

	public int RadiusBoom;
	public float Distance;  // nếu ko đến đc sẽ xoá khoảng cách so với box ban đầu
	public float speed = 1; //tôc độ bắn của hook or ball Item


	public LayerMask layerSphera;

	public GameObject effectDestroy; //hiệu ứng khi destroys

	float Curent = 0;


	Vector3 v3Temp;
	Vector3 vSetGetVector3(float x, float y, float z)
	{
		v3Temp.x = x;
		v3Temp.y = y;
		v3Temp.z = z;

		return v3Temp;
	}



	GameObject target;
	GameObject zuma;
	public void setfireitem(GameObject pZuma, GameObject pTarget, int Radius)
	{
		zuma = pZuma;
		target = pTarget;
		RadiusBoom = Radius;
	}

	void Start()
	{
		Curent = 0;
	}

	void Update()
	{
		if (typeItemFire != 1)
		{
			Curent += Time.deltaTime * speed;
			transform.localScale = vSetGetVector3(transform.localScale.x, Curent, transform.localScale.z);

			// The ray length follows the stretched scale, so every ball along the hook is checked
			// each frame until removal.
			RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up, Curent, layerSphera);
			if (hit && hit.transform)
			{
				zuma.GetComponent<zumagame>().DestroySelectSphera(hit.transform, RadiusBoom);
			}

			// The hook is removed past twice Distance; with Distance 3 and speed 1 that is after
			// about 6 seconds.
			if (Curent > Distance * 2)
			{
				Curent = Distance;
				Destroy(gameObject);
			}
		}
		else
		{

			if (target == null)
				return;

			// Keeps its own z, moving only in x and y.
			transform.position = Vector3.MoveTowards(transform.position, vSetGetVector3(target.transform.position.x, target.transform.position.y, transform.position.z), Time.deltaTime * speed);
			RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up, 0.1f, layerSphera);
			if (hit && hit.transform)
			{
				zuma.GetComponent<zumagame>().DestroySelectSphera(hit.transform, RadiusBoom);
				DestroyEffect();
				return;
			}

			// MoveTowards lands exactly on the goal once within one step, so exact equality ends
			// the flight.
			if (transform.position == vSetGetVector3(target.transform.position.x, target.transform.position.y, transform.position.z))
			{
				DestroyEffect();
			}
		}
	}

	void DestroyEffect()
	{
			GameObject effDestroy = Instantiate(effectDestroy, vSetGetVector3(transform.position.x, transform.position.y, effectDestroy.transform.position.z), Quaternion.identity) as GameObject;
			Destroy(gameObject);
	}
}
