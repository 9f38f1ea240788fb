/*
 * Fills each newly reached stretch of ground with pooled high-ground platforms, enemies and sword
 * traps, then rolls for one-off pickup items and pet materials, and reacts to game-state changes
 * by pausing generation, summoning bosses or placing the stage-switch portal. A caller starts
 * GenerateStuff (or FirstGenerateStuff for the opening ground) as a coroutine with the ground's
 * center x. It resets the per-ground budgets and places up to five platforms left to right, with
 * enemies and a possible trap on each, before spending what is left of the budgets on the ground
 * itself. The steps pass data through shared fields rather than parameters: hgKind and hgPosition
 * describe the last platform, leftBorder and rightBorder track how far platforms reach, and
 * poppedEnemy and poppedSwordTrap hold each pool lookup's result. Per-sub-stage rates from
 * stageManager are compared as percentages against rolls of 1 to 100, and generatorPaused is
 * checked only before a GenerateStuff pass places anything.
 */
using Common.Pooling;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay {
    public class StuffGenerator : MonoBehaviour {

        /// <summary>
        /// Pool keys passed to ObjectPooler.Instance.GetPooledObject; each key has its own pool, so
        /// the three platform kinds, the trap and the five enemy IDs are drawn independently.
        /// </summary>
        [Header("Clone Storer")]
        public ObjectPoolItem highGround1Item;
        public ObjectPoolItem highGround2Item;
        public ObjectPoolItem highGround3Item;
        public ObjectPoolItem swordTrapItem;
        public ObjectPoolItem enemy1Item;
        public ObjectPoolItem enemy2Item;
        public ObjectPoolItem enemy3Item;
        public ObjectPoolItem enemy4Item;
        public ObjectPoolItem enemy5Item;

        /// <summary>
        /// Full width of one ground segment: a ground centered at x spans x - 9.5 to x + 9.5, which
        /// sets the starting leftBorder and the platform loop's stopping point.
        /// </summary>
        float groundWidth = 19;
        /// <summary>
        /// Upper bound on platforms per ground segment; the loop can stop earlier once rightBorder
        /// gets within 7 units of the segment's right edge.
        /// </summary>
        int maxHighGround = 5;
        [Header("HighGround Prefabs")]
        [SerializeField]
        float minHeight;
        [SerializeField]
        float maxHeight;
        /// <summary>
        /// Half of a width keeps the platform's center far enough right of leftBorder and sets
        /// rightBorder after placement; kinds 2 and 3 also use their width to space enemies.
        /// </summary>
        public float hGround1Width;
        public float hGround2Width;
        public float hGround3Width;

        [Header("Gameplay Items", order = 1)]
        public Transform pfDualGoldItem;
        public Transform pfPlusHealthItem;
        public Transform pfStaminaItem;
        public Transform pfMagnetItem;
        public Transform pfPackGoldItem;

        [Header("Pet Materials", order = 1)]
        public Transform pfHeadstoneMaterial;
        public Transform pfDogBoneMaterial;
        public Transform pfHotDogMaterial;
        public Transform pfFireTailMaterial;
        public Transform pfIceStoneMaterial;

        [Space(10, order = 0)]
        [Header("Enemy Prefabs", order = 1)]
        [HideInInspector]
        public List<Transform> aliveEnemy;
        [Space(10, order = 0)]
        public List<GameObject> listBoss;
        [Space(10, order = 0)]
        [Header("Item Prefabs", order = 1)]

        public Transform entrance;
        public Transform exitGate;
        /// <summary>
        /// Searched by GenerateFxCoinEffect for the first inactive effect.
        /// </summary>
        List<Transform> poolGoldEffect = new List<Transform>();
        [Space(10, order = 0)]
        [Header("Boss Effect", order = 1)]
        public ParticleSystem bossExplosionEffect;
        public Transform bossClearEffect;
        // attribute
        StageManager stageManager;
        /// <summary>
        /// Center x of the ground being filled, kept for the ground-level enemy and trap spacing
        /// that runs after the platform loop.
        /// </summary>
        float groundPosisionX;
        int highGroundGenerated;
        /// <summary>
        /// leftBorder starts at the ground's left edge and then moves to each new platform's
        /// center; rightBorder is that platform's right edge and drives the loop's stop test.
        /// </summary>
        float leftBorder;
        float rightBorder;
        /// <summary>
        /// Kind (1 to 3) and position of the latest platform; the enemy, trap, item and
        /// pet-material steps all read these, so they must run after SelectRandomHighGround.
        /// </summary>
        int hgKind;
        Vector3 hgPosition = Vector3.zero;
        /// <summary>
        /// Height of the previous platform, reset to 5 for each ground; the next platform is pushed
        /// at least 1 unit away from it.
        /// </summary>
        float heighHighGround;
        /// <summary>
        /// nEnemyOnAGround is the ground's remaining enemy budget: each platform takes its share
        /// first, and whatever is left spawns on the ground itself.
        /// </summary>
        int nEnemyOnAGround;
        int nEnemyOnAHighGround;
        /// <summary>
        /// Output slot of the PopEnemyNFromPool methods: the pooled enemy's transform, or null when
        /// the pool gives nothing.
        /// </summary>
        Transform poppedEnemy;

        /// <summary>
        /// Same budget scheme as enemies: a platform may take one trap and the rest go on the
        /// ground.
        /// </summary>
        int nSwordTrapOnAGround;
        int nSwordTrapOnAHighGround;
        Transform poppedSwordTrap;

        /// <summary>
        /// Set on START and cleared on LOSE; the portal coroutine waits on it.
        /// </summary>
        bool isPlayerAlive = false;
        /// <summary>
        /// Set by GameStateCallback; GenerateStuff reads it only before placing anything.
        /// </summary>
        public bool generatorPaused = false;
        GoldGenerator goldGenerator;

        /// <summary>
        /// Incremented when GeneratePetMaterial activates the matching material.
        /// </summary>
        public int collectedHeadstone;
        public int collectedDogBone;
        public int collectedHotDog;
        public int collectedFireTail;
        public int collectedIceStone;

        void Awake() {
            // Expects a GoldGenerator on the same GameObject; gold from SelectGameplayItem and the
            // portal gold both go through it.
            goldGenerator = GetComponent<GoldGenerator>();
            GenerateGameplayItem();
            // Subscribing here and unsubscribing in OnDestroy keeps the static event from calling
            // into a destroyed component.
            GameStateManager.gameStateChanged += GameStateCallback;
            // Detaching the two boss effects puts them at the scene root, so they stop moving
            // along with this object.
            bossClearEffect.parent = null;
            bossExplosionEffect.transform.parent = null;
        }

        void OnDestroy() {
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        void Start() {
            // stageManager stays null until Start runs, and every generation step reads it, so
            // generation must not begin earlier.
            stageManager = ComponentCacher.Instance.StageManager;
        }

        /// <summary>
        /// Swaps each item and material prefab field for one instantiated copy; later rolls only
        /// move and activate these copies, so each item can be out at most once at a time.
        /// </summary>
        void GenerateGameplayItem() {
            pfDualGoldItem = Instantiate(pfDualGoldItem);
            pfMagnetItem = Instantiate(pfMagnetItem);
            pfPlusHealthItem = Instantiate(pfPlusHealthItem);
            pfStaminaItem = Instantiate(pfStaminaItem);
            pfPackGoldItem = Instantiate(pfPackGoldItem);
            pfHeadstoneMaterial = Instantiate(pfHeadstoneMaterial);
            pfDogBoneMaterial = Instantiate(pfDogBoneMaterial);
            pfHotDogMaterial = Instantiate(pfHotDogMaterial);
            pfIceStoneMaterial = Instantiate(pfIceStoneMaterial);
            pfFireTailMaterial = Instantiate(pfFireTailMaterial);
        }

        /// <summary>
        /// Fills the ground centered at xPosition, with each step after its own fixed-update wait
        /// so the content is placed over several physics steps. Trace for xPosition 100: leftBorder
        /// and rightBorder start at 90.5, platforms are added while fewer than five exist and
        /// rightBorder is below 102.5, then the leftover budgets go to the ground and the item and
        /// pet-material rolls start.
        /// </summary>
        public IEnumerator GenerateStuff(float xPosition) {//x: x position of ground

            // wait for next frame
            yield return new WaitForFixedUpdate();

            if (generatorPaused) {
                yield break;
            }
            // GroundPassed is reported only when this pass is not paused, and before the budgets
            // are rolled.
            stageManager.GroundPassed();

            groundPosisionX = xPosition;
            leftBorder = xPosition - groundWidth / 2;
            // GetGroundIndex copies leftBorder into rightBorder, so leftBorder must be set first.
            GetGroundIndex();

            if (generatorPaused) {
                yield break;
            }

            // On an empty platform pool, SelectRandomHighGround returns without advancing
            // highGroundGenerated or rightBorder, so the loop tries again on the next fixed step,
            // while the enemy and trap steps of that iteration still use the previous hgPosition.
            while (highGroundGenerated < maxHighGround && rightBorder < xPosition + groundWidth / 2 - 7) {

                // wait for next frame
                yield return new WaitForFixedUpdate();

                // Any exception while placing a platform ends the whole pass, so that ground gets
                // no ground enemies, traps, items or pet materials.
                try {
                    SelectRandomHighGround();
                }
                catch {
                    yield break;
                }

                // wait for next frame
                yield return new WaitForFixedUpdate();

                SelectRandomEnemyOnHighGround();

                // wait for next frame
                yield return new WaitForFixedUpdate();

                SelectSwordTrapOnHighGround();
            }

            // wait for next frame
            yield return new WaitForFixedUpdate();

            // Uses the enemy budget left after the platforms took their shares.
            SelectRandomEnemyOnGround();

            // wait for next frame
            yield return new WaitForFixedUpdate();

            SelectSwordTrapOnGround();

            // wait for next frame
            yield return new WaitForFixedUpdate();

            // Started as separate coroutines, so this pass ends without waiting for the item and
            // pet-material rolls.
            StartCoroutine(SelectGameplayItem());

            // wait for next frame
            yield return new WaitForFixedUpdate();

            StartCoroutine(GeneratePetMaterial());
        }

        /// <summary>
        /// Same platform, enemy and trap placement as GenerateStuff, but with no first wait, no
        /// pause checks, no GroundPassed call, no catch around platform placement and no item or
        /// pet-material rolls.
        /// </summary>
        public IEnumerator FirstGenerateStuff(float xPosition) {
            groundPosisionX = xPosition;
            leftBorder = xPosition - groundWidth / 2;
            GetGroundIndex();

            while (highGroundGenerated < maxHighGround && rightBorder < xPosition + groundWidth / 2 - 7) {

                // wait for next frame
                yield return new WaitForFixedUpdate();

                SelectRandomHighGround();

                // wait for next frame
                yield return new WaitForFixedUpdate();

                SelectRandomEnemyOnHighGround();

                // wait for next frame
                yield return new WaitForFixedUpdate();

                SelectSwordTrapOnHighGround();
            }

            // wait for next frame
            yield return new WaitForFixedUpdate();

            SelectRandomEnemyOnGround();

            // wait for next frame
            yield return new WaitForFixedUpdate();

            SelectSwordTrapOnGround();
        }

        /// <summary>
        /// Gold is rolled first and does not end the coroutine; then dual gold, magnet, plus
        /// health, stamina and pack gold are tried in that order and the first success ends it, so
        /// at most one of those five appears per ground. With goldRate 30, rolls 1 to 30 out of 1
        /// to 100 succeed.
        /// </summary>
        IEnumerator SelectGameplayItem() {
            int tempRate = 0;

            tempRate = Random.Range(1, 101);
            if ((tempRate <= stageManager.stageData.listSubStage[stageManager.currentSubStage].goldRate)) {
                // Placed at the last platform's x with a height between -1.5 and 2; the float
                // overload of Random.Range includes both ends.
                StartCoroutine(goldGenerator.GenerateGoldGameplayItem(new Vector3(hgPosition.x, Random.Range(-1.5f, 2), 0)));
            }

            // wait for next frame
            yield return new WaitForFixedUpdate();

            tempRate = Random.Range(1, 101);
            // An item that is already active is skipped and the next item is rolled, because only
            // one copy of each exists.
            if ((tempRate <= stageManager.stageData.listSubStage[stageManager.currentSubStage].dualGoldRate) && !pfDualGoldItem.gameObject.activeSelf) {
                pfDualGoldItem.position = new Vector3(hgPosition.x, Random.Range(-1.5f, 2), 0);
                pfDualGoldItem.gameObject.SetActive(true);
                yield break;
            }

            // wait for next frame
            yield return new WaitForFixedUpdate();

            tempRate = Random.Range(1, 101);
            if ((tempRate <= stageManager.stageData.listSubStage[stageManager.currentSubStage].magnetRate) && !pfMagnetItem.gameObject.activeSelf) {
                pfMagnetItem.position = new Vector3(hgPosition.x, Random.Range(-1.5f, 2), 0);
                pfMagnetItem.gameObject.SetActive(true);
                yield break;
            }

            // wait for next frame
            yield return new WaitForFixedUpdate();

            tempRate = Random.Range(1, 101);
            if ((tempRate <= stageManager.stageData.listSubStage[stageManager.currentSubStage].plusHealthRate) && !pfPlusHealthItem.gameObject.activeSelf) {
                pfPlusHealthItem.position = new Vector3(hgPosition.x, Random.Range(-1.5f, 2), 0);
                pfPlusHealthItem.gameObject.SetActive(true);
                yield break;
            }

            // wait for next frame
            yield return new WaitForFixedUpdate();

            tempRate = Random.Range(1, 101);
            if ((tempRate <= stageManager.stageData.listSubStage[stageManager.currentSubStage].staminaRate) && !pfStaminaItem.gameObject.activeSelf) {
                pfStaminaItem.position = new Vector3(hgPosition.x, Random.Range(-1.5f, 2), 0);
                pfStaminaItem.gameObject.SetActive(true);
                yield break;
            }

            // wait for next frame
            yield return new WaitForFixedUpdate();

            tempRate = Random.Range(1, 101);
            if ((tempRate <= stageManager.stageData.listSubStage[stageManager.currentSubStage].packGoldRate) && !pfPackGoldItem.gameObject.activeSelf) {
                // Pack gold is the only item here placed at a fixed height of 0.
                pfPackGoldItem.position = new Vector3(hgPosition.x, 0, 0);
                pfPackGoldItem.gameObject.SetActive(true);
                yield break;
            }
        }

        /// <summary>
        /// A transform not in the list is ignored; only the first matching entry is removed.
        /// </summary>
        public void RemoveAliveEnemy(Transform trans) {
            if (aliveEnemy.Contains(trans))
                aliveEnemy.Remove(trans);
        }

        /// <summary>
        /// Activates the first inactive effect half a unit up and right of the player; if every
        /// entry is active or the list is empty, nothing happens.
        /// </summary>
        public void GenerateFxCoinEffect() {
            for (int i = 0; i < poolGoldEffect.Count; i++) {
                if (!poolGoldEffect[i].gameObject.activeSelf) {
                    poolGoldEffect[i].position = new Vector3(ComponentCacher.PlayerTrans.position.x + 0.5f, ComponentCacher.PlayerTrans.position.y + 0.5f, 0);
                    poolGoldEffect[i].gameObject.SetActive(true);
                    break;
                }
            }
        }

        /// <summary>
        /// There is one shared particle system; each call moves it to the position and calls Play
        /// on it.
        /// </summary>
        public void DoBossExploseEffect(Vector3 position) {
            bossExplosionEffect.transform.position = position;
            bossExplosionEffect.Play();
        }

        public void DoBossClearEffect(Vector3 position) {
            bossClearEffect.position = position;
            bossClearEffect.gameObject.SetActive(true);
        }

        /// <summary>
        /// Resets the per-ground state: no platforms yet, rightBorder equal to leftBorder so the
        /// loop starts, and a previous height of 5. Integer Random.Range excludes its upper bound,
        /// so fromValue 2 and toValue 5 give 2, 3 or 4.
        /// </summary>
        void GetGroundIndex() {
            highGroundGenerated = 0;
            rightBorder = leftBorder;
            // With 5 as the previous height, the separation rule can only change a first platform
            // rolled above 4, which kinds 2 and 3, capped at 2, never reach.
            heighHighGround = 5;
            nEnemyOnAGround = Random.Range(stageManager.enemyRangeValue.fromValue, stageManager.enemyRangeValue.toValue);
            nSwordTrapOnAGround = Random.Range(stageManager.swordTrapRangeValue.fromValue, stageManager.swordTrapRangeValue.toValue);
        }

        /// <summary>
        /// Picks kind 1, 2 or 3 (the upper bound 4 is excluded) and places a pooled platform of it,
        /// its center x rolled between leftBorder plus half its width and leftBorder plus 10. Then
        /// leftBorder becomes the center and rightBorder its right edge: width 4 and leftBorder
        /// 90.5 allow 92.5 to 100.5, and a center of 95 gives rightBorder 97.
        /// </summary>
        void SelectRandomHighGround() {
            // hgKind is set before the pool lookup, so on an empty pool it still names this kind.
            hgKind = Random.Range(1, 4);
            switch (hgKind) {
                case 1:
                    GameObject temp1 = ObjectPooler.Instance.GetPooledObject(highGround1Item);
                    if (temp1 == null) {
                        Debug.LogError("HighGround1Item null");
                        return;
                    }
                    hgPosition = new Vector3(Random.Range(leftBorder + hGround1Width / 2, leftBorder + 10), Random.Range(minHeight, maxHeight), 0);
                    // Keeps consecutive platforms at least 1 unit apart: a height within 1 of the
                    // previous one moves 1 above it, or below when that passes 2, or 1 below it,
                    // or above when that passes -1.5. Previous 0.2 and roll 0.7 give 1.2; previous
                    // 1.5 and roll 1.8 give 0.5. A roll exactly equal to the previous height
                    // matches neither branch and stays.
                    if (Mathf.Abs(hgPosition.y - heighHighGround) < 1f) {
                        if (heighHighGround < hgPosition.y)
                            if (heighHighGround + 1f > 2f)
                                hgPosition.y = heighHighGround - 1f;
                            else
                                hgPosition.y = heighHighGround + 1f;
                        if (heighHighGround > hgPosition.y)
                            if (heighHighGround - 1f < -1.5f)
                                hgPosition.y = heighHighGround + 1f;
                            else
                                hgPosition.y = heighHighGround - 1f;
                    }
                    temp1.transform.position = hgPosition;
                    temp1.gameObject.SetActive(true);
                    highGroundGenerated++;
                    // The new height becomes the reference for the next platform on this ground.
                    heighHighGround = hgPosition.y;
                    leftBorder = hgPosition.x;
                    rightBorder = hgPosition.x + (hGround1Width / 2);
                    break;
                case 2:
                    GameObject temp2 = ObjectPooler.Instance.GetPooledObject(highGround2Item);
                    if (temp2 == null) {
                        Debug.LogError("HighGround1Item null");
                        return;
                    }
                    // Unlike kind 1, kinds 2 and 3 roll heights in the fixed range -1.5 to 2, the
                    // same bounds the separation rule uses.
                    hgPosition = new Vector3(Random.Range(leftBorder + hGround2Width / 2, leftBorder + 10), Random.Range(-1.5f, 2f), 0);
                    if (Mathf.Abs(hgPosition.y - heighHighGround) < 1f) {
                        if (heighHighGround < hgPosition.y)
                            if (heighHighGround + 1f > 2f)
                                hgPosition.y = heighHighGround - 1f;
                            else
                                hgPosition.y = heighHighGround + 1f;
                        if (heighHighGround > hgPosition.y)
                            if (heighHighGround - 1f < -1.5f)
                                hgPosition.y = heighHighGround + 1f;
                            else
                                hgPosition.y = heighHighGround - 1f;
                    }
                    temp2.transform.position = hgPosition;
                    temp2.gameObject.SetActive(true);
                    highGroundGenerated++;
                    heighHighGround = hgPosition.y;
                    leftBorder = hgPosition.x;
                    rightBorder = hgPosition.x + (hGround2Width / 2);
                    break;
                case 3:
                    GameObject temp3 = ObjectPooler.Instance.GetPooledObject(highGround3Item);
                    if (temp3 == null) {
                        Debug.LogError("HighGround1Item null");
                        return;
                    }
                    hgPosition = new Vector3(Random.Range(leftBorder + hGround3Width / 2, leftBorder + 10), Random.Range(-1.5f, 2f), 0);
                    if (Mathf.Abs(hgPosition.y - heighHighGround) < 1f) {
                        if (heighHighGround < hgPosition.y)
                            if (heighHighGround + 1f > 2f)
                                hgPosition.y = heighHighGround - 1f;
                            else
                                hgPosition.y = heighHighGround + 1f;
                        if (heighHighGround > hgPosition.y)
                            if (heighHighGround - 1f < -1.5f)
                                hgPosition.y = heighHighGround + 1f;
                            else
                                hgPosition.y = heighHighGround - 1f;
                    }
                    temp3.transform.position = hgPosition;
                    temp3.gameObject.SetActive(true);
                    highGroundGenerated++;
                    heighHighGround = hgPosition.y;
                    leftBorder = hgPosition.x;
                    rightBorder = hgPosition.x + (hGround3Width / 2);
                    break;
            }
        }

        /// <summary>
        /// Dispatches on hgKind from the platform just placed; kinds 1, 2 and 3 allow at most 1, 2
        /// and 3 enemies.
        /// </summary>
        void SelectRandomEnemyOnHighGround() {
            switch (hgKind) {
                case 1:
                    SelectEnemyOnHighGround1();
                    break;
                case 2:
                    SelectEnemyOnHighGround2();
                    break;
                case 3:
                    SelectEnemyOnHighGround3();
                    break;
            }
        }

        /// <summary>
        /// Takes 0 or 1 enemy, capped by the remaining budget, and subtracts it before spawning, so
        /// a slot that yields no enemy is still spent. The type comes from a cumulative roll: with
        /// enemyRate values 30, 50 and 20, a roll of 65 passes 30, reaches 80 at the second entry
        /// and picks it; if the rates sum below the roll, the slot stays empty.
        /// </summary>
        void SelectEnemyOnHighGround1() {
            if (nEnemyOnAGround == 0) {
                return;
            }
            nEnemyOnAHighGround = Random.Range(0, 2);
            if (nEnemyOnAHighGround > nEnemyOnAGround)
                nEnemyOnAHighGround = nEnemyOnAGround;
            nEnemyOnAGround = nEnemyOnAGround - nEnemyOnAHighGround;
            for (int i = 0; i < nEnemyOnAHighGround; i++) {
                int roll = Random.Range(1, 101);
                int rateSum = 0;
                for (int j = 0; j < stageManager.stageData.listSubStage[stageManager.currentSubStage].enemy.Count; j++) {
                    rateSum += stageManager.stageData.listSubStage[stageManager.currentSubStage].enemy[j].enemyRate;
                    if (roll <= rateSum) {
                        poppedEnemy = null;
                        switch (stageManager.stageData.listSubStage[stageManager.currentSubStage].enemy[j].enemyID) {
                            case 1:
                                PopEnemy1FromPool();
                                break;
                            case 2:
                                PopEnemy2FromPool();
                                break;
                            case 3:
                                PopEnemy3FromPool();
                                break;
                            case 4:
                                PopEnemy4FromPool();
                                break;
                            case 5:
                                PopEnemy5FromPool();
                                break;
                        }
                        // An ID outside 1 to 5, or an empty pool, leaves poppedEnemy null, and
                        // this slot gets no enemy.
                        if (poppedEnemy == null)
                            break;
                        // A single enemy stands near the platform center, shifted up to half a
                        // unit either way.
                        poppedEnemy.position = new Vector3(hgPosition.x + Random.Range(-0.5f, 0.5f), hgPosition.y, 0);
                        poppedEnemy.gameObject.SetActive(true);
                        aliveEnemy.Add(poppedEnemy);
                        break;
                    }

                }
            }
        }

        /// <summary>
        /// Same scheme as SelectEnemyOnHighGround1, but takes 0 to 2 enemies and spaces them along
        /// the kind-2 width.
        /// </summary>
        void SelectEnemyOnHighGround2() {
            if (nEnemyOnAGround == 0) {
                return;
            }
            nEnemyOnAHighGround = Random.Range(0, 3);
            if (nEnemyOnAHighGround > nEnemyOnAGround)
                nEnemyOnAHighGround = nEnemyOnAGround;
            nEnemyOnAGround = nEnemyOnAGround - nEnemyOnAHighGround;
            for (int i = 0; i < nEnemyOnAHighGround; i++) {
                int roll = Random.Range(1, 101);
                int rateSum = 0;
                for (int j = 0; j < stageManager.stageData.listSubStage[stageManager.currentSubStage].enemy.Count; j++) {
                    rateSum += stageManager.stageData.listSubStage[stageManager.currentSubStage].enemy[j].enemyRate;
                    if (roll <= rateSum) {
                        poppedEnemy = null;
                        switch (stageManager.stageData.listSubStage[stageManager.currentSubStage].enemy[j].enemyID) {
                            case 1:
                                PopEnemy1FromPool();
                                break;
                            case 2:
                                PopEnemy2FromPool();
                                break;
                            case 3:
                                PopEnemy3FromPool();
                                break;
                            case 4:
                                PopEnemy4FromPool();
                                break;
                            case 5:
                                PopEnemy5FromPool();
                                break;
                        }
                        if (poppedEnemy == null)
                            break;
                        // Spreads n enemies evenly: center minus half width plus width / (n + 1) *
                        // (i + 1). With width 6 and n 2 they land near center -1 and +1, each
                        // jittered by up to half a unit.
                        poppedEnemy.position = new Vector3(hgPosition.x - hGround2Width / 2 + hGround2Width / (nEnemyOnAHighGround + 1) * (i + 1) + Random.Range(-0.5f, 0.5f), hgPosition.y, 0);
                        poppedEnemy.gameObject.SetActive(true);
                        aliveEnemy.Add(poppedEnemy);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme again, along the kind-3 width.
        /// </summary>
        void SelectEnemyOnHighGround3() {
            if (nEnemyOnAGround == 0) {
                return;
            }
            // Kind 3 takes 0 to 3 enemies, the upper bound 4 being excluded.
            nEnemyOnAHighGround = Random.Range(0, 4);
            if (nEnemyOnAHighGround > nEnemyOnAGround)
                nEnemyOnAHighGround = nEnemyOnAGround;
            nEnemyOnAGround = nEnemyOnAGround - nEnemyOnAHighGround;
            for (int i = 0; i < nEnemyOnAHighGround; i++) {
                int roll = Random.Range(1, 101);
                int rateSum = 0;
                for (int j = 0; j < stageManager.stageData.listSubStage[stageManager.currentSubStage].enemy.Count; j++) {
                    rateSum += stageManager.stageData.listSubStage[stageManager.currentSubStage].enemy[j].enemyRate;
                    if (roll <= rateSum) {
                        poppedEnemy = null;
                        switch (stageManager.stageData.listSubStage[stageManager.currentSubStage].enemy[j].enemyID) {
                            case 1:
                                PopEnemy1FromPool();
                                break;
                            case 2:
                                PopEnemy2FromPool();
                                break;
                            case 3:
                                PopEnemy3FromPool();
                                break;
                            case 4:
                                PopEnemy4FromPool();
                                break;
                            case 5:
                                PopEnemy5FromPool();
                                break;
                        }
                        if (poppedEnemy == null)
                            break;
                        poppedEnemy.position = new Vector3(hgPosition.x - hGround3Width / 2 + hGround3Width / (nEnemyOnAHighGround + 1) * (i + 1) + Random.Range(-0.5f, 0.5f), hgPosition.y, 0);
                        poppedEnemy.gameObject.SetActive(true);
                        aliveEnemy.Add(poppedEnemy);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// At most one trap per platform: takes 0 or 1 from the trap budget, and only while that
        /// budget is above 0.
        /// </summary>
        void SelectSwordTrapOnHighGround() {
            if (nSwordTrapOnAGround == 0) {
                return;
            }

            nSwordTrapOnAHighGround = Random.Range(0, 2);

            if (nSwordTrapOnAHighGround > 0) {
                // The budget drops before the pool lookup, so an empty pool still uses up this
                // trap.
                nSwordTrapOnAGround = nSwordTrapOnAGround - nSwordTrapOnAHighGround;
                PopSwordTrapFromPool();
                if (poppedSwordTrap == null)
                    return;
                poppedSwordTrap.position = new Vector3(hgPosition.x + Random.Range(-1f, 1f), hgPosition.y - 0.1f, 0);
                // Mirrored vertically and set 0.1 below the platform's y; SelectSwordTrapOnGround
                // resets the scale to one because both draw from the same pool.
                poppedSwordTrap.localScale = new Vector3(1, -1, 1);
                poppedSwordTrap.gameObject.SetActive(true);
            }
        }


        /// <summary>
        /// Spends the whole remaining enemy budget on the ground, picking each type with the same
        /// cumulative rate roll as the platform methods; an empty pool or unmatched roll skips only
        /// that slot.
        /// </summary>
        void SelectRandomEnemyOnGround() {
            for (int i = 0; i < nEnemyOnAGround; i++) {
                int roll = Random.Range(1, 101);
                int rateSum = 0;
                for (int j = 0; j < stageManager.stageData.listSubStage[stageManager.currentSubStage].enemy.Count; j++) {
                    rateSum += stageManager.stageData.listSubStage[stageManager.currentSubStage].enemy[j].enemyRate;
                    if (roll <= rateSum) {
                        poppedEnemy = null;
                        switch (stageManager.stageData.listSubStage[stageManager.currentSubStage].enemy[j].enemyID) {
                            case 1:
                                PopEnemy1FromPool();
                                break;
                            case 2:
                                PopEnemy2FromPool();
                                break;
                            case 3:
                                PopEnemy3FromPool();
                                break;
                            case 4:
                                PopEnemy4FromPool();
                                break;
                            case 5:
                                PopEnemy5FromPool();
                                break;
                        }
                        if (poppedEnemy == null)
                            break;
                        // 15 / (nEnemyOnAGround + 1) is integer division: with 3 enemies the step
                        // is 3, so they land near ground x -4.5, -1.5 and 1.5 at y -2.74, each
                        // jittered by up to one unit.
                        poppedEnemy.position = new Vector3(groundPosisionX - 7.5f + 15 / (nEnemyOnAGround + 1) * (i + 1) + Random.Range(-1f, 1f), -2.74f, 0);
                        poppedEnemy.gameObject.SetActive(true);
                        aliveEnemy.Add(poppedEnemy);
                        break;
                    }

                }
            }

        }

        /// <summary>
        /// Places the remaining trap budget on the ground; a null from the pool stops placing the
        /// rest.
        /// </summary>
        void SelectSwordTrapOnGround() {
            for (int i = 0; i < nSwordTrapOnAGround; i++) {
                PopSwordTrapFromPool();
                if (poppedSwordTrap == null)
                    break;
                // Integer step 15 / (n + 1) with multiplier i + 3: with 2 traps the step is 5,
                // placing them near ground x +7.5 and +12.5 at y -2.9.
                poppedSwordTrap.position = new Vector3(groundPosisionX - 7.5f + 15 / (nSwordTrapOnAGround + 1) * (i + 3) + Random.Range(-.5f, .5f), -2.9f, 0);
                poppedSwordTrap.localScale = Vector3.one;
                poppedSwordTrap.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Each PopEnemyNFromPool draws from its own pool and reports through poppedEnemy; on an
        /// empty pool it logs an error and leaves poppedEnemy null, which the callers check before
        /// placing.
        /// </summary>
        void PopEnemy1FromPool() {
            GameObject temp = ObjectPooler.Instance.GetPooledObject(enemy1Item);
            if (temp == null) {
                Debug.LogError("Enemy1Item NULL");
                poppedEnemy = null;
                return;
            }
            poppedEnemy = temp.transform;
        }

        void PopEnemy2FromPool() {
            GameObject temp = ObjectPooler.Instance.GetPooledObject(enemy2Item);
            if (temp == null) {
                Debug.LogError("Enemy2Item NULL");
                poppedEnemy = null;
                return;
            }
            poppedEnemy = temp.transform;
        }

        void PopEnemy3FromPool() {
            GameObject temp = ObjectPooler.Instance.GetPooledObject(enemy3Item);
            if (temp == null) {
                Debug.LogError("Enemy3Item NULL");
                poppedEnemy = null;
                return;
            }
            poppedEnemy = temp.transform;
        }

        void PopEnemy4FromPool() {
            GameObject temp = ObjectPooler.Instance.GetPooledObject(enemy4Item);
            if (temp == null) {
                Debug.LogError("Enemy4Item NULL");
                poppedEnemy = null;
                return;
            }
            poppedEnemy = temp.transform;
        }

        void PopEnemy5FromPool() {
            GameObject temp = ObjectPooler.Instance.GetPooledObject(enemy5Item);
            if (temp == null) {
                Debug.LogError("Enemy5Item NULL");
                poppedEnemy = null;
                return;
            }
            poppedEnemy = temp.transform;
        }

        /// <summary>
        /// On an empty pool poppedSwordTrap is set to null and an error is logged.
        /// </summary>
        void PopSwordTrapFromPool() {
            GameObject temp = ObjectPooler.Instance.GetPooledObject(swordTrapItem);
            if (temp != null)
                poppedSwordTrap = temp.transform;
            else {
                Debug.LogError("poppedSwordTrap NULL");
                poppedSwordTrap = null;
            }
        }

        /// <summary>
        /// START, RESUME and COMEOUTPORTAL resume generation; FINISHBOSS, LOSE and INVOKEBOSS pause
        /// it, and INVOKEBOSS also starts the boss summon.
        /// </summary>
        void GameStateCallback(GameState state) {
            switch (state) {
                case GameState.START:
                    generatorPaused = false;
                    isPlayerAlive = true;
                    break;
                case GameState.FINISHBOSS:
                    generatorPaused = true;
                    break;
                case GameState.BOSSEXPLOSE:
                    // Each BOSSEXPLOSE counts one boss down; only the call that brings
                    // numberOfBoss to exactly 0 pauses generation and starts the portal road.
                    stageManager.numberOfBoss--;
                    if (stageManager.numberOfBoss == 0) {
                        generatorPaused = true;
                        StartCoroutine(GenerateRoadOnSwitchingStage());
                    }

                    break;
                case GameState.LOSE:
                    generatorPaused = true;
                    isPlayerAlive = false;
                    break;
                case GameState.INVOKEBOSS:
                    generatorPaused = true;
                    StartCoroutine(InvokeBoss());
                    break;
                case GameState.RESUME:
                    generatorPaused = false;

                    break;
                case GameState.COMEOUTPORTAL:
                    generatorPaused = false;
                    break;
            }

        }

        #region public boss check
        /// <summary>
        /// Returns the inverse of generatorPaused: true while generation is running.
        /// </summary>
        public bool GeneratedPaused() {
            return !generatorPaused;
        }
        #endregion
        #region generator cho portal
        /// <summary>
        /// Waits for a live player, puts the entrance 40 units ahead of the camera and the exit
        /// gate 70 units past it at y -2, then waits on the player again and starts portal gold 15
        /// units past the entrance. After a LOSE both waits hold until a START sets isPlayerAlive
        /// again.
        /// </summary>
        IEnumerator GenerateRoadOnSwitchingStage() {
            yield return new WaitUntil(() => isPlayerAlive);
            entrance.position = new Vector3(Camera.main.transform.position.x + 40f, -2, 0);
            entrance.gameObject.SetActive(true);

            // wait for next frame
            yield return new WaitForFixedUpdate();

            exitGate.position = new Vector3(entrance.position.x + 70f, -2, 0);
            exitGate.gameObject.SetActive(true);

            // wait for next frame
            yield return new WaitForFixedUpdate();
            yield return new WaitUntil(() => isPlayerAlive);
            StartCoroutine(goldGenerator.GenerateGoldSwitchingScene(new Vector3(entrance.position.x + 15, 0, 0)));
        }
        #endregion
        #region invoke boss
        /// <summary>
        /// Waits three scaled seconds, then activates every boss listed for the stage; IDs are
        /// 1-based, so ID 2 activates listBoss[1], and an ID above listBoss.Count throws.
        /// </summary>
        IEnumerator InvokeBoss() {
            yield return new WaitForSeconds(3f);
            for (int i = 0; i < stageManager.stageData.listBossID.Count; ++i) {
                listBoss[stageManager.stageData.listBossID[i] - 1].SetActive(true);
            }
        }
        #endregion
        #region generate petmaterial
        /// <summary>
        /// A pointer of 1 to 100 picks one of five materials in bands of 20, then that material's
        /// rate is rolled, so each has one fifth of its rate as its chance: rate 50 gives 10
        /// percent per ground. An active material is skipped. hgPosition is read after the
        /// one-second wait, so a pass started meanwhile may have moved it.
        /// </summary>
        IEnumerator GeneratePetMaterial() {
            yield return new WaitForSeconds(1f);
            int materialRate = Random.Range(1, 101);
            int selectPointer = Random.Range(1, 101);
            if (selectPointer <= 20) {
                if ((materialRate <= stageManager.stageData.listSubStage[stageManager.currentSubStage].headStoneRate) && !pfHeadstoneMaterial.gameObject.activeSelf) {
                    pfHeadstoneMaterial.position = new Vector3(hgPosition.x, 0, 0);
                    pfHeadstoneMaterial.gameObject.SetActive(true);
                    collectedHeadstone++;
                    yield break;
                }
            }
            else if (selectPointer <= 40) {
                if ((materialRate <= stageManager.stageData.listSubStage[stageManager.currentSubStage].dogBoneRate) && !pfDogBoneMaterial.gameObject.activeSelf) {
                    pfDogBoneMaterial.position = new Vector3(hgPosition.x, 0, 0);
                    pfDogBoneMaterial.gameObject.SetActive(true);
                    collectedDogBone++;
                    yield break;
                }
            }
            else if (selectPointer <= 60) {
                if ((materialRate <= stageManager.stageData.listSubStage[stageManager.currentSubStage].hotdogRate) && !pfHotDogMaterial.gameObject.activeSelf) {
                    pfHotDogMaterial.position = new Vector3(hgPosition.x, 0, 0);
                    pfHotDogMaterial.gameObject.SetActive(true);
                    collectedHotDog++;
                    yield break;
                }
            }
            else if (selectPointer <= 80) {
                if ((materialRate <= stageManager.stageData.listSubStage[stageManager.currentSubStage].fireTailRate) && !pfFireTailMaterial.gameObject.activeSelf) {
                    pfFireTailMaterial.position = new Vector3(hgPosition.x, 0, 0);
                    pfFireTailMaterial.gameObject.SetActive(true);
                    collectedFireTail++;
                    yield break;
                }
            }
            else if (selectPointer <= 100) {
                if ((materialRate <= stageManager.stageData.listSubStage[stageManager.currentSubStage].iceStoneRate) && !pfIceStoneMaterial.gameObject.activeSelf) {
                    pfIceStoneMaterial.position = new Vector3(hgPosition.x, 0, 0);
                    pfIceStoneMaterial.gameObject.SetActive(true);
                    collectedIceStone++;
                    yield break;
                }
            }
        }
        #endregion
    }
}
