/*
 * Board pieces; None is 0, the default of any unset Piece field or array element.
 */
namespace TicTacToe
{
    public enum Piece
    {
        None,
        X,
        O,
    }
}
