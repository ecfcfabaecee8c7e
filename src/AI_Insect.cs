using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Alien dog. It chases its Enemy (set by the mission), bites it when close, and dies of the
/// player's shots: the XP goes to the Enemy and the mission spawns the next alien.
/// </summary>
public class AI_Insect : MonoBehaviour {
	public Transform Enemy;								//Target, set by the mission
	public int health = 100;
	public int killXP = 100;
	public int biteDamage = 10;
	public float biteRate = 1f;							//Seconds between bites
	public float biteDistance = 2f;
	public Transform hitEffect;
	NavMeshAgent agent;
	float lastBite = 0f;
	
	void Start(){
		agent = GetComponent<NavMeshAgent>();
	}
	
	void Update(){
		if(Vector3.Distance(transform.position,Enemy.position) > biteDistance){
			agent.SetDestination(Enemy.position);
		}else{
			//stop and bite
			agent.SetDestination(transform.position);
			if(Time.time - lastBite > biteRate){
				lastBite = Time.time;
				Enemy.GetComponent<Stats>().Damage(biteDamage);
			}
		}
	}
	
	public void DamageAI(Vector3 point, int damage){
		Instantiate(hitEffect,point,Quaternion.identity);
		health -= damage;
		if(health <= 0){
			Stats enemyStats = Enemy.GetComponent<Stats>();
			enemyStats.AddXP(killXP);
			//next alien, on either map
			enemyStats.mission.SendMessage("SpawnAlien");
			Destroy(gameObject);
		}
	}
}
