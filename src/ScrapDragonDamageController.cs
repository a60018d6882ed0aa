/*
 * Tracks which armor parts of the boss are still shown and drives the dragon's body and color
 * animators from damage data. updateBossDamageInfo hides each part group whose value has reached
 * zero. Once the four parts checked by IsAllPartsCollapsed are hidden, it triggers the battle
 * stance, and otherwise it re-triggers idle. The attack controller reads IsAllPartsCollapsed to
 * choose between truck bombs and dragon attacks. death only sets a flag, so the next damage call
 * is the one that plays the death and black color animations.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrapDragonDamageController : MonoBehaviour
{
    private bool beginCollapse = false;
    private float COLOR_RANDOM_TIME = 2.0f;
    private float totalElapsedTime = 0;
    private float partsCollapseElapsedTime = 0;

    public GameObject fbumper;
    public GameObject cabin;
    public GameObject sbumper;
    public GameObject visor;
    public GameObject hako;
    public GameObject andon;

    public Animator dragonAnimator;
    public Animator dragonColorAnimator;

    /// <summary>
    /// Hash of the idle state's full path, compared in damage against the current state's nameHash.
    /// </summary>
    private static int state_idle = Animator.StringToHash("Base Layer.idle");

    private bool startRandomColor = false;
    private bool dead = false;

    private int bossType;

    /// <summary>
    /// Indexed by bossType - 1, so boss types 1 to 3 map to red, green and orange.
    /// </summary>
    private string[] dragonColors = {
      "red",
      "green",
      "orange",
    };
    // Use this for initialization
    void Awake()
    {
        beginCollapse = true;
        partsCollapseElapsedTime = 0;
        fbumper.SetActive(true);
        cabin.SetActive(true);
        sbumper.SetActive(true);
        visor.SetActive(true);
        hako.SetActive(true);
        andon.SetActive(true);
        DragonBeginIdle();
    }

    /// <summary>
    /// cabin and fbumper are not part of this check, so their state does not affect the switch to
    /// dragon attacks.
    /// </summary>
    public bool IsAllPartsCollapsed() {
      return 
        !this.hako.activeSelf &&
        !this.visor.activeSelf &&
        !this.andon.activeSelf &&
        !this.sbumper.activeSelf;
    }

    public void death() {
      this.dead = true;
    }

    /// <summary>
    /// While the dragon is alive, the damage reaction is skipped if the base layer is in the idle
    /// state.
    /// </summary>
    public void damage() {
      if (this.dead) {
        this.dragonAnimator.SetTrigger("death");
        this.dragonColorAnimator.SetTrigger("black");
      } else {
        int nameHash = this.dragonAnimator.GetCurrentAnimatorStateInfo(0).nameHash;

        if (nameHash != ScrapDragonDamageController.state_idle) {
          this.dragonAnimator.SetTrigger("damage");
          
        }
      }
    }

    /// <summary>
    /// Expects at least five entries: index 0 supplies boss_type, and indexes 1 to 4 hold taikyu
    /// values, each compared with zero for one part group.
    /// </summary>
    public void updateBossDamageInfo(List<dragonInfoApi.bossInfo> bossInfo) {
      this.bossType = System.Int32.Parse(bossInfo[0].boss_type);

      // startRandomColor makes the color trigger fire only on the first update that sees index 4
      // at zero. For example, a bossType of 2 triggers green.
      if (bossInfo[4].taikyu == 0 && !this.startRandomColor) {
        this.hako.SetActive(false);
        this.startRandomColor = true;

        string script = this.dragonColors[this.bossType - 1];

        this.dragonColorAnimator.SetTrigger(script);
      }

      if (bossInfo[3].taikyu == 0) {
        this.visor.SetActive(false);
        this.andon.SetActive(false);
      }

      if (bossInfo[2].taikyu == 0) {
        this.cabin.SetActive(false);
        this.fbumper.SetActive(false);
      }

      if (bossInfo[1].taikyu == 0) {
        this.sbumper.SetActive(false);
      }

      // Runs on every update, so idle or to_battle is re-triggered each time damage info arrives.
      if (this.IsAllPartsCollapsed()) {
        this.DragonIntoBattle();
      } else {
        this.DragonBeginIdle();
      }

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Runs a time-driven collapse cycle. Between 4 s and 22 s into the cycle the parts hide one by
    /// one, and at 40 s the cycle ends with a random color. Six seconds later every part reappears
    /// and a new cycle starts. Time.deltaTime is accumulated per call, so the method has to be
    /// called once per frame for these values to stay in seconds.
    /// </summary>
    void TestUpdate() {
      if (totalElapsedTime > 6 && !beginCollapse)
      {
          beginCollapse = true;
          partsCollapseElapsedTime = 0;
          fbumper.SetActive(true);
          cabin.SetActive(true);
          sbumper.SetActive(true);
          visor.SetActive(true);
          hako.SetActive(true);
          andon.SetActive(true);
          DragonBeginIdle();
      }

      if (beginCollapse)
      {
          // Thresholds are tested from the highest down, so each frame applies only one step. At
          // 13 s, for example, only the cabin branch runs, because the earlier steps ran in
          // earlier frames.
          if (partsCollapseElapsedTime > 40)
          {
              beginCollapse = false;
              totalElapsedTime = 0;
              startRandomColor = false;
              DragonBeginIdle();
              dragonColorAnimator.SetTrigger("random");
          }
          else if (partsCollapseElapsedTime > 22)
          {
              hako.SetActive(false);
              if (!startRandomColor)
              {
                  DragonIntoBattle();
                  startRandomColor = true;
              }
          }
          else if (partsCollapseElapsedTime > 20)
          {
              visor.SetActive(false);
          }
          else if (partsCollapseElapsedTime > 16)
          {
              andon.SetActive(false);
          }
          else if (partsCollapseElapsedTime > 12)
          {
              cabin.SetActive(false);
          }
          else if (partsCollapseElapsedTime > 8)
          {
              fbumper.SetActive(false);
          }
          else if (partsCollapseElapsedTime > 4)
          {
              sbumper.SetActive(false);
          }
      }

      totalElapsedTime += Time.deltaTime;
      partsCollapseElapsedTime += Time.deltaTime;            
    }

    void DragonIntoBattle()
    {
        dragonAnimator.SetTrigger("to_battle");
    }

    void DragonBeginIdle()
    {
        dragonAnimator.SetTrigger("idle");
    }
}
