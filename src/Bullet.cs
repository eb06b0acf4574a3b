/*
 * Moves a player bullet up the screen and resolves what it touches. Each frame it checks a sphere
 * on the mask layers, and only the first collider returned counts. Coins are collected and alien
 * shots are flashed away. Anything else is treated as an alien: it loses a child sprite per hit
 * and flashes, and it is killed once its hits reach its life, or at once under MegaBullets. The
 * bullet is destroyed after any contact.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Lanes lanes;
    public GameData gameData;
    
    private Collider[] objects;

    private AlienHealth tempHealth;
    private ObjectMoving tempOM;

    void Start()
    {
        // Lanes must be assigned before Start; BulletSpawn sets it right after AddComponent.
        gameData = lanes.gameData;
    }

    void Update()
    {
        transform.position += Vector3.up * gameData.bulletData.speed * Time.deltaTime;


        if (transform.position.y > lanes.worldTopNoMod)
        {
            // Destroy takes effect at the end of the frame, so the overlap check below still runs
            // this frame.
            Destroy(gameObject);
        }

        objects = Physics.OverlapSphere(transform.position, lanes.bulletRadius * lanes.scrProp.GetScale(lanes.scrProp.ResCannonBallScale).x, gameData.bulletData.mask);

        if (objects.Length > 0)
        {
            if (objects[0].gameObject.name == lanes.coinName)
            {
                FindObjectOfType<ScoreTracker>().AddCoin(objects[0].gameObject);
            }

            if(objects[0].gameObject.name == lanes.pewName)
            {
                objects[0].gameObject.GetComponent<AlienBulletSpawn>().Hit();
            }

            if (objects[0].gameObject.name != lanes.pewName && objects[0].gameObject.name != lanes.coinName)
            {
                tempHealth = objects[0].gameObject.GetComponent<AlienHealth>();
                tempOM = objects[0].gameObject.GetComponent<ObjectMoving>();

                if (!lanes.PowerUp_MegaBullets)
                {

                    // The child at index hurt is hidden for each hit. With life 3, for example,
                    // hits one and two flash without killing, and the third makes hurt 3 and gives
                    // a killing flash.
                    if (tempOM.emp == false && (tempHealth.hurt < objects[0].gameObject.transform.childCount))
                        objects[0].gameObject.transform.GetChild(tempHealth.hurt).gameObject.SetActive(false);
                    tempHealth.hurt++;

                    gameData.points += 1;

                    if (tempHealth.hurt < tempHealth.life)
                        tempOM.FlashPublic(objects[0].gameObject, false, lanes.PowerUp_MegaBullets);

                    if (tempHealth.hurt >= tempHealth.life)
                        tempOM.FlashPublic(objects[0].gameObject, true, lanes.PowerUp_MegaBullets);
                }
                else if (lanes.PowerUp_MegaBullets)
                    tempOM.FlashPublic(objects[0].gameObject, true, lanes.PowerUp_MegaBullets);
            }

            Destroy(gameObject);

        }
    }
}
