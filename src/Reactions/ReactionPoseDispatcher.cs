/*
 * Forwards pose commands to the vehicle's Chu and Bro pose controllers through public Callback_
 * methods. Init looks up both controllers and binds the serialized event bindings to the dialogue
 * player; the callbacks use those controllers, so Init must run first.
 */
using BitStrap;
using DALRITRO.Utilities;
using Dialogues;
using UnityEngine;

namespace Reactions
{
    public class ReactionPoseDispatcher : MonoBehaviour
    {
        [SerializeField]
        private BaseDialogEventBindingList _eventBindings;

        private RaceDialoguePlayer _dialoguePlayer;

        private ChuPoseController _chuPoseController;

        private BroPoseController _broPoseController;

        private readonly System.Action[] kBroAllTurns;

        protected ReactionPoseDispatcher()
        {
            // Filled in the constructor because a field initializer cannot refer to instance
            // methods.
            kBroAllTurns = new System.Action[]
            {
                Callback_Bro_TurnBack,
                Callback_Bro_TurnFront
            };
        }

        public void Init(BaseVehicleController vehicle, RaceDialoguePlayer dialoguePlayer)
        {
            _chuPoseController = vehicle.chuDriver.poseController;
            _broPoseController = vehicle.broDriver.poseController;
            _dialoguePlayer = dialoguePlayer;
            _dialoguePlayer.BindEvents(_eventBindings);
        }

        public void Callback_Chu_CancelPose()
        {
            _chuPoseController.CancelPose();
        }

        public void Callback_Chu_Stand()
        {
            _chuPoseController.Stand();
        }

        public void Callback_Chu_TurnBack()
        {
            _chuPoseController.TurnBack();
        }

        public void Callback_Chu_TurnLeft()
        {
            _chuPoseController.TurnLeft();
        }

        public void Callback_Chu_TurnRight()
        {
            _chuPoseController.TurnRight();
        }

        public void Callback_Chu_TurnRandomLeftOrBack()
        {
            // A coin flip from RandomUtility.trueOrFalse picks between turning left and turning
            // back.
            if (DALRITRO.Utilities.RandomUtility.trueOrFalse)
            {
                Callback_Chu_TurnLeft();
            }
            else
            {
                Callback_Chu_TurnBack();
            }
        }

        public void Callback_Bro_CancelPose()
        {
            _broPoseController.CancelPose();
        }

        public void Callback_Bro_TurnBack()
        {
            _broPoseController.TurnBack();
        }

        public void Callback_Bro_TurnFront()
        {
            _broPoseController.TurnFront();
        }

        public void Callback_Bro_TurnRandom()
        {
            // Picks one entry of the two-turn array and invokes it, so Bro turns either back or
            // front.
            kBroAllTurns.Random().Invoke();
        }
    }
}
