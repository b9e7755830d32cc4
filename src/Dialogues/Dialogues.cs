namespace Dialogues
{
}
