using UnityEngine;
using DallaVo.Ui;
using Game;

namespace Template
{
    /// <summary>
    /// The scene's start: sets up the UI's localisation from the Game sheet and hands itself to the
    /// scene's GameManager. Both happen in Awake, so they are ready before any Start runs.
    /// </summary>
    public class GameTemplateInitialiser : MonoBehaviour
    {
        public UiManager UiManager { get; private set; }

        private void Awake()
        {
            UiManager = new UiManager(new LocalisationGame());
            FindObjectOfType<GameManager>().Initialiser = this;
        }
    }
}
