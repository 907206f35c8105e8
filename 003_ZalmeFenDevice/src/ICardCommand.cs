/*
 * Declares sending one text command or a list of commands to a card, with responses returned
 * through out parameters.
 */
namespace ZalmeFen.Device
{
    using System.Collections.Generic;

    public interface ICardCommand
    {
        void SendSingleCommand(string command, out string response);

        void SendGroupCommand(List<string> commands, out List<string> responses);
    }
}
