using UnityEngine;

/// <summary>A paged panel: the kind of each page and the page shown.</summary>
public class PageHandler : MonoBehaviour
{
    /// <summary>The kinds of page.</summary>
    public enum ContentTypes
    {
        General,
        MemberList
    }

    public ContentTypes[] pageTypes = new ContentTypes[0];

    public int currentPage;
}
