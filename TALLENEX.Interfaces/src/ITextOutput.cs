/*
 * Lets a component publish coloured text messages to any subscriber.
 */
namespace TALLENEX.Interfaces
{
    public interface ITextOutput
    {
        event OutputTextEventHandler OutputTextEvent;
    }
}
