/*
 * A shelf-sorting panel where a book, picked by its child index in the container, follows the
 * pointer while the system cursor is hidden. GrabBook stores the carried item and its index,
 * Update eases that item toward the pointer every frame while it is set, and ReleaseBook clears
 * it, so ReleaseBook must follow a GrabBook. The win check treats a book at negative local z as
 * not yet placed.
 */
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CyleTia.Managers;

public class SortBooksInShelves : DraggableTaskPanel, IGamepadCursor
{
    [SerializeField] private Image[] books;
    [SerializeField] private Transform bookContainer;

    [SerializeField] private Image[] shelfSections;
    [SerializeField] private Sprite[] fullShelfSprites;
    [SerializeField] private Sprite[] shelfSprites;
    [SerializeField] private Vector2[] shelfSpriteAnchorOffsets;

    [SerializeField] private AudioClip bookLockSound;

    /// <summary>
    /// Non-null only between GrabBook and ReleaseBook; Update uses it as the sign that a book is
    /// being carried.
    /// </summary>
    private DraggableItem bookItem;
    private Vector2[] bookLocals;
    private int[] nonFullBookShelfIndices;
    private Vector2[] nonFullBookShelfAnchors;
    private bool[] booksLocked;

    private int grabbedBookIndex;

    protected override void Awake() =>
        base.Awake();

    protected override void OnEnable() => 
        base.OnEnable();

    private void OnDisable() => 
        UnityEngine.Cursor.visible = true;

    private void Update()
    {
        if (bookItem != null)
        {

            // Moves a quarter of the remaining gap each frame: a 100 px gap becomes 75, then
            // 56.25, so the book trails the pointer smoothly.
            bookItem.rect.position = Vector2.Lerp(bookItem.rect.position, (Vector2)Input.mousePosition + bookItem.offset, .25f);
        }
    }

    public void GrabBook(int bookIndex)
    {
        // The book is found by child order under bookContainer, not in the books array, so
        // bookIndex must be a valid child index there.
        DraggableItem newItem = DraggableItem.New(bookContainer.GetChild(bookIndex).GetComponent<RectTransform>(), null, true, .25f, false);
        newItem.GetComponent<CanvasGroup>().blocksRaycasts = false;
        newItem.GetComponent<Image>().raycastTarget = false;
        newItem.OnEndDrag(null);
        bookItem = newItem;

        grabbedBookIndex = bookIndex;

        UnityEngine.Cursor.visible = false;
    }

    public void ReleaseBook()
    {
        bookItem.GetComponent<Image>().raycastTarget = true;
        bookItem.EndDrag();
        bookItem = null;

        UnityEngine.Cursor.visible = true;
    }

    private void CheckWin()
    {
        bool state = true;
        foreach (Image book in books)
        {
            // Any book still at negative local z ends the check; the task completes once, only
            // when no book is below zero and the game is running.
            if (book.rectTransform.localPosition.z < 0)
            {
                state = false;
                break;
            }
        }
        if (state && !IsComplete && Helpers.CheckIfIsInGame())
        {
            StopAllSounds();
            CompleteTask();
        }
    }

    #region GamepadCursor

    public void OnGamepadConnected()
    {
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
    }

    #endregion
}
