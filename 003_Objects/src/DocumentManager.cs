/// <summary>Holds the scene's documents, one child object each, in the order of their ids.</summary>
public class DocumentManager : SingletonMonoBehaviour<DocumentManager>
{
}
