/*
 * Shows one board cell as a button that has a coordinate label and an X/O label. It reports
 * presses to its UIBoardManager. A placed piece disables the button for good, until the cell is
 * cleared. Lock and Unlock let the board switch input on and off without re-enabling occupied
 * cells.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TicTacToe
{
    public class UICellController : MonoBehaviour
    {
        private const string kCharX = "X";
        private const string kCharO = "O";

        [SerializeField] private Color _xColor  = default;
        [SerializeField] private Color _oColor  = default;
        [SerializeField] private Text  _pieceText = null;
        [SerializeField] private Text  _coordText = null;
        [SerializeField] private Button _button = null;

        private int _line;
        private int _column;
        /// <summary>
        /// Tracks whether the cell is occupied, so Unlock never makes a cell with a piece in it
        /// clickable.
        /// </summary>
        private bool _hasPiece;

        private UIBoardManager _owner;

        public int line     { get { return _line; }   }
        public int column   { get { return _column; } }

        /// <summary>
        /// Can be called again for a new game: it redraws the label, rebinds the button and clears
        /// the piece.
        /// </summary>
        public void Init(UIBoardManager owner, int line, int column)
        {
            _owner = owner;
            _line = line;
            _column = column;
            
            DrawCoord();
            InitButton();
            SetPiece(Piece.None);
        }

        private void InitButton()
        {
            // Removing the old listeners first keeps a re-initialised cell from calling
            // OnCellTriggered once for each Init.
            _button.onClick.RemoveAllListeners();
            _button.onClick.AddListener(OnButtonPress);
        }

        private void DrawCoord()
        {
            _coordText.text = $"({_line},{_column})";
            _coordText.gameObject.SetActive(true);
        }

        /// <summary>
        /// X and O are shown in their own colours, and the button is disabled. Any other value,
        /// Piece.None included, hides the label and makes the cell clickable again.
        /// </summary>
        public void SetPiece(Piece piece)
        {
            switch (piece)
            {
                case Piece.X:
                    _hasPiece = true;
                    _button.interactable = false;
                    _pieceText.text = kCharX;
                    _pieceText.color = _xColor;
                    _pieceText.gameObject.SetActive(true);
                    break;

                case Piece.O:
                    _hasPiece = true;
                    _button.interactable = false;
                    _pieceText.text = kCharO;
                    _pieceText.color = _oColor;
                    _pieceText.gameObject.SetActive(true);
                    break;

                default:
                    _hasPiece = false;
                    _button.interactable = true;
                    _pieceText.gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Disables the cell whether or not it holds a piece.
        /// </summary>
        public void Lock()
        {
            _button.interactable = false;
        }

        public void Unlock()
        {
            if (false == _hasPiece)
            {
                _button.interactable = true;
            }
        }

        private void OnButtonPress()
        {
            _owner.OnCellTriggered(this);
        }
    }
}
