/*
 * Concrete word-trackable component; all behaviour comes from WordAbstractBehaviour.
 */
namespace Vuforia
{
    public class WordBehaviour : WordAbstractBehaviour
    {
    }
}
