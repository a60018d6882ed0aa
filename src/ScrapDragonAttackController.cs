/*
 * Turns a list of boss attacks into timed drum-can launches or dragon animation triggers aimed at
 * ally trucks. updateBossAttackInfo starts the BossAttack coroutine. BossAttack switches the
 * camera car's animator to its front view, walks the attacks in order with a pause between them,
 * and sends each target index through ShootBomb. ShootBomb asks the damage controller whether the
 * armor parts are down: while any remain, a bomb prefab is spawned and pushed toward the target
 * truck, and once they are gone a dragon animation trigger fires instead. After the last attack
 * and a two-second wait, the callback registered through setOnDamageEvent runs and the camera
 * returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ScrapDragonAttackController : MonoBehaviour
{
    /// <summary>
    /// Spawn points for the bomb prefabs; ShootByScrapTruck pairs each one with the prefab of the
    /// same suffix.
    /// </summary>
    public Transform   srcTransformBombA;
    public Transform   srcTransformBombB_L;
    public Transform   srcTransformBombB_R;
    public Transform   srcTransformBombC_L;
    public Transform   srcTransformBombC_R;
    public GameObject  drumcanBombA;
    public GameObject  drumcanBombB_L;
    public GameObject  drumcanBombB_R;
    public GameObject  drumcanBombC_L;
    public GameObject  drumcanBombC_R;
    /// <summary>
    /// Indexed by the zero-based truck id that ShootBombSimple receives, so it needs an entry for
    /// every id that is shot at.
    /// </summary>
    public GameObject[]   allyTrucks;
    public float hoverForce = 2e3f;
    public float shootInterval = 3f;
    /// <summary>
    /// Seconds between consecutive attacks in BossAttack, and between the triggers in
    /// ShootInterval.
    /// </summary>
    private float shootingTimeStep = 0.8f;

    /// <summary>
    /// The "front" bool on its Animator is true while an attack sequence runs and false once it
    /// finishes.
    /// </summary>
    public GameObject CamCar;
    public Animator dragonAnimator;
    public Animator dragonColorAnimator;

    /// <summary>
    /// Only its world Y rotation is read, to choose between the left and right tail attack.
    /// </summary>
    public GameObject rotY_180;

    /// <summary>
    /// Queried before every shot to choose between truck bombs and dragon animations.
    /// </summary>
    public ScrapDragonDamageController scrapDragonDamageController;

    public delegate void endDamageDelegate();
    /// <summary>
    /// Holds a single callback, and setOnDamageEvent replaces it rather than adding to it.
    /// BossAttack invokes it directly, so a handler has to be set before an attack sequence reaches
    /// its end.
    /// </summary>
    private event endDamageDelegate endDamageEvent;

    public void setOnDamageEvent(endDamageDelegate e)
    {
        endDamageEvent = e;
    }

    /// <summary>
    /// regularCount is how many trucks an attack with target 9 hits, as truck ids 0 to
    /// regularCount-1.
    /// </summary>
    public void updateBossAttackInfo(List<dragonInfoApi.bossAttack> attack, int regularCount) {
      StartCoroutine(this.BossAttack(attack, regularCount));
    }


    /// <summary>
    /// Attack targets are one-based: target 3 shoots at truck index 2. With three attacks there are
    /// two 0.8 s gaps followed by the fixed 2 s wait, so the callback fires about 3.6 s after the
    /// start.
    /// </summary>
    private IEnumerator BossAttack(List<dragonInfoApi.bossAttack> attack, int regularCount) {
      CamCar.GetComponent<Animator>().SetBool("front", true);
      for (int i = 0; i < attack.Count; i++) {
        if (attack[i].target == 9) { // 全体攻撃
          for (int j = 0; j < regularCount; j++) {
            this.ShootBomb(j);
          }
        } else {
          this.ShootBomb(attack[i].target - 1);
        }
        // There is no pause after the last attack because the fixed wait below covers it.
        if (i < attack.Count-1) {
          yield return new WaitForSeconds(this.shootingTimeStep);
        }
      }
      // Gives the last projectiles or animations time to play out before the end callback runs.
      yield return new WaitForSeconds(2);
      this.endDamageEvent();
      CamCar.GetComponent<Animator>().SetBool("front", false);
    }

    /// <summary>
    /// The check runs for every shot, so if the parts collapse in the middle of a sequence, the
    /// later shots switch to dragon animations.
    /// </summary>
    private void ShootBomb(int truckId) {
      if (!this.scrapDragonDamageController.IsAllPartsCollapsed()) {
        this.ShootByScrapTruck(truckId);
      } else {
        this.ShootByDragon(truckId);
      }
    }


    /// <summary>
    /// Truck ids outside 0 to 4 match no case and launch nothing.
    /// </summary>
    public void ShootByScrapTruck(int truckId)
    {
        switch (truckId)
        {
            case 0:
                StartCoroutine(this.ShootBombSimple(truckId, drumcanBombA, srcTransformBombA));
                break;
            case 1:
                StartCoroutine(this.ShootBombSimple(truckId, drumcanBombA, srcTransformBombA));
                break;
            case 2:
                StartCoroutine(this.ShootBombSimple(truckId, drumcanBombB_L, srcTransformBombB_L));
                break;
            case 3:
                StartCoroutine(this.ShootBombSimple(truckId, drumcanBombB_R, srcTransformBombB_R));
                break;
            case 4:
                StartCoroutine(this.ShootBombSimple(truckId, drumcanBombC_L, srcTransformBombC_L));
                break;
        }
    }

    /// <summary>
    /// Maps the truck id to a body-part attack animation, and ids outside 0 to 4 set no trigger.
    /// </summary>
    public void ShootByDragon(int truckId)
    {
        switch (truckId)
        {
            case 0:
                dragonAnimator.SetTrigger("head_attack_L");
                break;
            case 1:
                dragonAnimator.SetTrigger("head_attack_R");
                break;
            case 2:
                dragonAnimator.SetTrigger("arm_attack_R");
                break;
            case 3:
                dragonAnimator.SetTrigger("arm_attack_R");
                break;
            case 4:
                // eulerAngles.y lies in the range 0 to 360, so this splits the turn into two
                // halves: 90 picks the left tail attack and 270 picks the right.
                if (rotY_180.transform.eulerAngles.y < 180)
                {
                    dragonAnimator.SetTrigger("tail_attack_L");
                }
                else
                {
                    dragonAnimator.SetTrigger("tail_attack_R");
                }
                break;
        }
    }

    /// <summary>
    /// Spawns a copy of the prefab at the spawn point and gives it one push along the straight line
    /// to the target truck.
    /// </summary>
    private IEnumerator ShootBombSimple(int targetTruckId, GameObject srcBomb, Transform srcTransform)
    {
        GameObject bombInstance = GameObject.Instantiate(srcBomb) as GameObject;
        bombInstance.transform.position = srcTransform.position;
        bombInstance.transform.rotation = srcTransform.rotation;
        Vector3 targetDir = allyTrucks[targetTruckId].transform.position - bombInstance.transform.position;
        // ForceMode.Acceleration ignores the Rigidbody's mass, so every bomb gets the same push
        // whatever its mass.
        bombInstance.GetComponent<Rigidbody>().AddForce(targetDir.normalized * 2000f, ForceMode.Acceleration);
        yield return 0;
    }

    /// <summary>
    /// Plays the whole dragon sequence on a fixed timeline. After shootInterval (3 s), the six
    /// attack triggers fire 0.8 s apart. Death and the black color follow 1.6 s after the last
    /// trigger, and the camera returns 2 s after that.
    /// </summary>
    private IEnumerator ShootInterval()
    {
        yield return new WaitForSeconds(shootInterval);
        CamCar.GetComponent<Animator>().SetBool("front", true);
        dragonAnimator.SetTrigger("head_attack_L");
        yield return new WaitForSeconds(shootingTimeStep);
        dragonAnimator.SetTrigger("head_attack_R");
        yield return new WaitForSeconds(shootingTimeStep);
        dragonAnimator.SetTrigger("arm_attack_L");
        yield return new WaitForSeconds(shootingTimeStep);
        dragonAnimator.SetTrigger("arm_attack_R");
        yield return new WaitForSeconds(shootingTimeStep);
        dragonAnimator.SetTrigger("tail_attack_L");
        yield return new WaitForSeconds(shootingTimeStep);
        dragonAnimator.SetTrigger("tail_attack_R");
        yield return new WaitForSeconds(shootingTimeStep * 2.0f);
        dragonAnimator.SetTrigger("death");
        dragonColorAnimator.SetTrigger("black");
        yield return new WaitForSeconds(2);
        CamCar.GetComponent<Animator>().SetBool("front", false);
    }

    /// <summary>
    /// Builds three attacks: trucks 0 and 1 singly, then a target-9 attack that hits trucks 0 to 2
    /// because regularCount is 3. BossAttack never reads the type strings.
    /// </summary>
    public void ShootAllTest() {
      List<dragonInfoApi.bossAttack> attacks = new List<dragonInfoApi.bossAttack>();
      dragonInfoApi.bossAttack attack;

      attack = new dragonInfoApi.bossAttack();
      attack.target = 1;
      attack.type = "zako";
      attacks.Add(attack);

      attack = new dragonInfoApi.bossAttack();
      attack.target = 2;
      attack.type = "zako";
      attacks.Add(attack);

      attack = new dragonInfoApi.bossAttack();
      attack.target = 9;
      attack.type = "boss";
      attacks.Add(attack);

      StartCoroutine(this.BossAttack(attacks, 3));
    }

    public void ShootTest()
    {
        StartCoroutine(this.ShootInterval());
    }

    // Update is called once per frame
    void Update()
    {
      // Polls the number keys each frame and fires dragon animations directly.
      UpdateTest_for_DRAGONMODE();
    }

    /// <summary>
    /// Keys 1 to 5 set the head, arm and tail triggers, and key 6 plays death together with the
    /// black color.
    /// </summary>
    private void UpdateTest_for_DRAGONMODE()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Debug.LogError("KeyCode.Alpha1 is down");
            dragonAnimator.SetTrigger("head_attack_L");
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Debug.LogError("KeyCode.Alpha2 is down");
            dragonAnimator.SetTrigger("head_attack_R");
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Debug.LogError("KeyCode.Alpha3 is down");
            dragonAnimator.SetTrigger("arm_attack_L");
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            Debug.LogError("KeyCode.Alpha4 is down");
            dragonAnimator.SetTrigger("arm_attack_R");
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            Debug.LogError("KeyCode.Alpha5 is down");
            if (rotY_180.transform.eulerAngles.y < 180)
            {
                dragonAnimator.SetTrigger("tail_attack_L");
            }
            else
            {
                dragonAnimator.SetTrigger("tail_attack_R");
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            Debug.LogError("KeyCode.Alpha6 is down");
            dragonAnimator.SetTrigger("death");
            dragonColorAnimator.SetTrigger("black");
        }
    }

    /// <summary>
    /// Keys 1 to 5 launch truck bombs for ids 0 to 4 through ShootByScrapTruck.
    /// </summary>
    private void UpdateTest_for_SCRAPMODE()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Debug.LogError("KeyCode.Alpha1 is down");
            ShootByScrapTruck(0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Debug.LogError("KeyCode.Alpha2 is down");
            ShootByScrapTruck(1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Debug.LogError("KeyCode.Alpha3 is down");
            ShootByScrapTruck(2);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            Debug.LogError("KeyCode.Alpha4 is down");
            ShootByScrapTruck(3);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            Debug.LogError("KeyCode.Alpha5 is down");
            ShootByScrapTruck(4);
        }
    }
}
