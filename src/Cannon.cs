/*
 * Shared firing logic for cannons: single shots, timed bursts, fan-shaped spreads and
 * angle-limited aiming. Firing requires an upgrade level above 0 and no recharge in progress.
 * Shots go through the virtual FireAmmo, so subclasses can change the ammo, and each firing path
 * ends by starting a Recharge coroutine. Bursts run as a coroutine guarded by firingBurst and then
 * recharge for twice fireRate.
 */
using UnityEngine;
using System.Collections;

public abstract class Cannon : Weapon {
	
	public Transform barrel;
	
	public int burstShots = 1;
	public int spreadShots = 12;
	
	
	protected Transform cachedTransform;
	protected bool firingBurst;
	protected WaitForSeconds timeBetweenBurstShot;
	protected WaitForSeconds burstRechargeTime;
	
	protected override void Awake(){
		base.Awake();
	}
	
	protected virtual void Start () {
		cachedTransform = transform;
		// Example: fireRate 1 and burstShots 4 give 0.25 s between burst shots, so a burst lasts
		// about one fireRate. Both waits are fixed here and do not follow later fireRate changes.
		timeBetweenBurstShot = new WaitForSeconds(fireRate / burstShots);
		burstRechargeTime = new WaitForSeconds(fireRate * 2);
	}
	
	public virtual bool IsReady(){
		if(!recharging && currentUpgradeLevel > 0){
			return true;
		} else {
			return false;
		}
	}
	
	public override void Fire(){
		Fire( currentAmmoMovementSpeed , barrel.position ,barrel.rotation );
	}
	
	public virtual void Fire( Quaternion fireRotation ){
		Fire( currentAmmoMovementSpeed , barrel.position ,fireRotation );
	}


	/// <summary>
	/// The speed passed in is stored as the current speed even when the cannon is not ready and
	/// nothing fires.
	/// </summary>
	protected virtual void Fire( float ammoMovementSpeed , Vector3 firePosition, Quaternion fireRotation ){
		currentAmmoMovementSpeed = ammoMovementSpeed;

		if(IsReady()){
			FireAmmo(firePosition, fireRotation);
			StartCoroutine( Recharge() );
		}
	}
	
	protected virtual void FireAmmo( Vector3 position, Quaternion rotation ){
		GameObject obj = GetAmmo( position, rotation );
		Ammo scriptM = obj.GetComponent<Ammo>() as Ammo;
		scriptM.Fly( currentAmmoMovementSpeed );
	}
	
	public virtual void FireBurst(){
		FireBurst( null, false);
	}
	
	public virtual void FireBurst( Transform target, bool aimWhileFiring){
		FireBurst(target, aimWhileFiring, MAX_FIRING_ANGLE_ROTATION);
	}
	public virtual void FireBurst( Transform target, bool aimWhileFiring, float maxFiringRotationAngle){
		if(IsReady() && !firingBurst){
			StartCoroutine(FireBurstAmmo(target, aimWhileFiring, maxFiringRotationAngle));
		}
	}
	
	protected virtual IEnumerator FireBurstAmmo( Transform target, bool aimWhileFiring ){
		return FireBurstAmmo(target, aimWhileFiring, MAX_FIRING_ANGLE_ROTATION);
	}
	
	//What happens when we fire a burst
	protected virtual IEnumerator FireBurstAmmo( Transform target, bool aimWhileFiring, float maxFiringRotationAngle){
		firingBurst = true;
		
		for(int i = 0 ; i < burstShots ; i++){
			// When aiming is requested but the target is null or outside the angle limit, the shot
			// is skipped but the wait still runs, so the burst keeps its full length.
			if(aimWhileFiring && target != null) {
                bool isAlignedToShoot = Aim(target, maxFiringRotationAngle);
                if(isAlignedToShoot){
				    FireAmmo( barrel.position, barrel.rotation ) ;
                }
			} else if(!aimWhileFiring){
				FireAmmo( barrel.position, barrel.rotation ) ;
			}
			yield return timeBetweenBurstShot;

		}
		
		firingBurst = false;
		StartCoroutine( Recharge(burstRechargeTime) );
	}
	
	public virtual void FireSpread(float spreadAngle){
		if(!recharging && currentUpgradeLevel > 0){

			// Example: spreadAngle 60 and spreadShots 12 give steps of 60/11 ≈ 5.45 degrees from
			// yaw-30 to yaw+30. Only yaw is kept, so the shots are level.
			float changeAngle = spreadAngle/(spreadShots-1);
			float currentOffsetAngle = cachedTransform.eulerAngles.y - (spreadAngle * 0.5F);
			
			for(int i = 0 ; i < spreadShots ; i++){
				FireAmmo( barrel.position, Quaternion.Euler( new Vector3(0, currentOffsetAngle, 0) ) );
				currentOffsetAngle += changeAngle;
			}

			StartCoroutine(Recharge());
		}
	}
	
	//Aim at a target if it is in the range of max rotation angle
	public virtual bool Aim( Transform target ){
		return Aim( target, MAX_FIRING_ANGLE_ROTATION);
	}
	
	public virtual bool Aim( Transform target, float maxFiringRotationAngle){
		if(target != null) {
			return Aim( target.position, maxFiringRotationAngle );
		} else {
			return false;
		}
	}
	
	public virtual bool Aim( Vector3 targetPosition, float maxFiringRotationAngle){
		if(!cachedTransform) {
			cachedTransform = transform;
		}
		
		// The limit is the full cone width, measured from the cannon's own forward rather than the
		// barrel's. For example, 180 allows up to 90 degrees either side.
		float halfAimTreshold = maxFiringRotationAngle * 0.5f;
		
		Vector3 shootDir = targetPosition - cachedTransform.position;
		float angle 	 = Vector3.Angle(cachedTransform.forward, shootDir);
		
		if (angle <= halfAimTreshold) {
			barrel.forward = shootDir;
			return true;
		}
		
		return false;
	}
}
