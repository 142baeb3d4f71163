/*
 * Fits the main camera to the background sprite and builds the invisible walls that limit zombies
 * and react to contact. On awake it returns any dust still out of the pool and caches the
 * barricade child. On start it reads the child script data, sets the camera's size and height,
 * then spawns three walls. Only the bottom wall gets a kinematic Rigidbody2D and a wall
 * controller, whose collision events shake the barricade and keep a contact count.
 */
using UnityEngine;

public class BackgroundController : BlMonoBehaviourObject
{
    public string prefabName;
    
    /// <summary>
    /// Rises on each Enter event and falls on each Exit event from the bottom wall.
    /// </summary>
    private int collisionCount;


    public BackgroundScriptData script { get; private set; }

    public BackgroundBarricadeController barricadeController { get; private set; }


    protected override void OnAwake()
    {
        // The no-argument overload hands every tracked dust object back to the pool and empties
        // the tracking list.
        BlSingleton<BackgroundMemoryPoolManager>.Instance.DustReturn();
        barricadeController = GetComponentInChildren<BackgroundBarricadeController>();
        // Awake runs after serialized fields load, so any name set in the Inspector is replaced
        // here.
        prefabName = "Noname";
    }


    protected override void OnStart()
    {
        // Must be assigned before GenerateInvisibleWalls, which reads the zombie limit offsets
        // from it.
        script = transform.GetComponentInChildren<BackgroundScriptData>();


        AdjustScreenResolutionByModifyingCamera();


        GenerateInvisibleWalls();
    }


    /// <summary>
    /// Fits the first child sprite to the screen against a fixed height-to-width ratio of 1.5.
    /// Within 0.01 of it, the sprite only moves so its bottom meets the screen's bottom. On a
    /// taller screen the width is squeezed by 1.5/ratio and the height stretched to fill; for
    /// example, 1080x2160 gives ratio 2.0 and a width scale of 0.75. On a wider screen the width is
    /// stretched to fill and the bottom is realigned.
    /// </summary>
    private void AdjustScreenResolutionByModifyingSprite()
    {
        var spriteRenderer = transform.GetComponentInChildren<SpriteRenderer>();


        BlRect2D screenRect = BlDeviceInfo.ScreenRectScreenCoordinate();
        BlRect2D spriteRect = BlSpriteHelper.SpriteBounds(spriteRenderer.sprite).ToScreenCoodinate();


        float screenAspectRatio = screenRect.size.y / screenRect.size.x;
        float spriteApsectRatio = 1.5f;


        if (Mathf.Abs(screenAspectRatio - spriteApsectRatio) < 0.01f)
        {
            spriteRenderer.transform.position = new Vector3(spriteRenderer.transform.position.x, spriteRenderer.transform.position.y + (screenRect.ToWorldCoordinate().leftBottom.y - spriteRect.ToWorldCoordinate().leftBottom.y), spriteRenderer.transform.position.z);
        }
        else if (screenAspectRatio > spriteApsectRatio)
        {
            float widthScale = spriteApsectRatio / screenAspectRatio;
            float heightScale = screenRect.size.y / spriteRect.size.y;


            spriteRenderer.transform.localScale = new Vector3(widthScale, heightScale, 1);
        }
        else
        {
            float widthScale = screenRect.size.x / spriteRect.size.x;
            float heightScale = 1;


            spriteRenderer.transform.localScale = new Vector3(widthScale, heightScale, 1);


            spriteRenderer.transform.position = new Vector3(spriteRenderer.transform.position.x, spriteRenderer.transform.position.y + (screenRect.ToWorldCoordinate().leftBottom.y - spriteRect.ToWorldCoordinate().leftBottom.y * heightScale), spriteRenderer.transform.position.z);
        }
    }


    private void AdjustScreenResolutionByModifyingCamera()
    {
        AdjustScreenResolutionByModifyingCamera_SetCameraOrthographicSize();
        AdjustScreenResolutionByModifyingCamera_SetBackgroundPosition();
    }


    /// <summary>
    /// Aspect is width over height. Wider than 2:3 keeps a half-height of 4.8. Narrower keeps a
    /// half-width of 3.2, so aspect 0.5 gives size 6.4. Both branches give 4.8 at exactly 2/3.
    /// </summary>
    private void AdjustScreenResolutionByModifyingCamera_SetCameraOrthographicSize()
    {
        if (Camera.main.aspect > (2.0f/3.0f))
        {
            Camera.main.orthographicSize = 4.8f;
        }
        else
        {
            Camera.main.orthographicSize = 3.2f/Camera.main.aspect;
        }
    }


    private void AdjustScreenResolutionByModifyingCamera_SetBackgroundPosition()
    {
        // Camera bottom = y - orthographicSize = -spriteHeight/2. With sprite height 9.6 and size
        // 6.4, the camera y is 1.6 and its bottom edge is at -4.8.
        float heightOffset = Camera.main.orthographicSize - GetComponentInChildren<SpriteRenderer>().sprite.bounds.size.y/2.0f;
        Vector3 cameraTransform = Camera.main.transform.position;
        cameraTransform.y = heightOffset;
        Camera.main.transform.position = cameraTransform;
    }


    /// <summary>
    /// Enter and Stay both shake the barricade; only Enter and Exit change collisionCount.
    /// </summary>
    private void CollisionEventHandler(BackgroundInvisibleWallController sender, BackgroundInvisibleWallController.CollisionEvent collisionEvent)
    {
        switch (collisionEvent)
        {
            case BackgroundInvisibleWallController.CollisionEvent.Enter:
                barricadeController.Shake();
                ++collisionCount;
                break;
            case BackgroundInvisibleWallController.CollisionEvent.Stay:
                barricadeController.Shake();
                break;
            case BackgroundInvisibleWallController.CollisionEvent.Exit:
                --collisionCount;
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Wall sizes are multiples of the screen's world rectangle. Each wall is placed so that its
    /// inner edge sits on a limit from the script data. Screen height 10, bottom -5 and bottom
    /// limit 2 give a wall 3 tall centred at -4.5, so its top edge is at -3.
    /// </summary>
    private void GenerateInvisibleWalls()
    {
        BackgroundManager backgroundManager = GameObject.FindObjectOfType<BackgroundManager>();
        
        {
            GameObject wall = (GameObject)GameObject.Instantiate(backgroundManager.invisibleWallPrefab);
            Vector3 zombieWallPosition = BlVector3Helper.Create();
            Vector3 zombieWallSize = BlVector3Helper.Create();
            zombieWallSize.x = BlScreenCoordinate2D.RectWorldCoordinate().size.x * 3.0f;
            zombieWallSize.y = BlScreenCoordinate2D.RectWorldCoordinate().size.y * 0.3f;
            zombieWallPosition.x = 0.0f;
            zombieWallPosition.y = BlScreenCoordinate2D.RectWorldCoordinate().Bottom() + script.zombieLimitPositionFromBottom - zombieWallSize.y/2.0f;

            wall.transform.localScale = zombieWallSize;
            wall.transform.position = zombieWallPosition;
            wall.gameObject.SetActive(true);
            // Setting Transform.parent keeps the world position and scale just assigned.
            wall.transform.parent = transform.root;


            // Added before the wall controller on purpose: its OnAwake runs inside AddComponent on
            // this active object and caches the collider only if a Rigidbody2D already exists.
            // Without it, the controller's OnUpdate returns at once.
            Rigidbody2D rigidbody = wall.AddComponent<Rigidbody2D>();
            rigidbody.isKinematic = true;


            BackgroundInvisibleWallController collider = wall.AddComponent<BackgroundInvisibleWallController>();
            collider.CollisionEventReceiver += CollisionEventHandler;
        }

        {
            GameObject wall = (GameObject)GameObject.Instantiate(backgroundManager.invisibleWallPrefab);
            Vector3 wallPositionLeft = BlVector3Helper.Create();
            Vector3 wallSizeLeft = BlVector3Helper.Create();
            wallSizeLeft.x = BlScreenCoordinate2D.RectWorldCoordinate().size.x * 0.3f;
            wallSizeLeft.y = BlScreenCoordinate2D.RectWorldCoordinate().size.y * 3.0f;
            // The right edge of the left wall sits zombieLimitPositionLeftFromCenter to the left
            // of the screen centre.
            wallPositionLeft.x = BlScreenCoordinate2D.RectWorldCoordinate().Center().x - script.zombieLimitPositionLeftFromCenter - wallSizeLeft.x/2.0f;
            wallPositionLeft.y = 0.0f;

            wall.transform.localScale = wallSizeLeft;
            wall.transform.position = wallPositionLeft;
            wall.gameObject.SetActive(true);
            wall.transform.parent = transform.root;
        }
        {
            GameObject wall = (GameObject)GameObject.Instantiate(backgroundManager.invisibleWallPrefab);
            Vector3 wallPositionRight = BlVector3Helper.Create();
            Vector3 wallSizeRight = BlVector3Helper.Create();
            wallSizeRight.x = BlScreenCoordinate2D.RectWorldCoordinate().size.x * 0.3f;
            wallSizeRight.y = BlScreenCoordinate2D.RectWorldCoordinate().size.y * 3.0f;
            // The left edge of the right wall sits zombieLimitPositionRightFromCenter to the right
            // of the screen centre.
            wallPositionRight.x = BlScreenCoordinate2D.RectWorldCoordinate().Center().x + script.zombieLimitPositionRightFromCenter + wallSizeRight.x/2.0f;
            wallPositionRight.y = 0.0f;

            wall.transform.localScale = wallSizeRight;
            wall.transform.position = wallPositionRight;
            wall.gameObject.SetActive(true);
            wall.transform.parent = transform.root;
        }
    }
}
