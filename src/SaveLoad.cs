/*
 * Copies game progress and settings between PlayerPrefs and the static fields of VariableManager.
 * LoadAllData writes defaults when "first_run" is absent, then reads every value into
 * VariableManager. The save methods write VariableManager values back under the same keys. The
 * field layout is stored separately as JSON under "field_data" and read back with LoadFieldData,
 * and best time and steps change through UpdateScoreBeforeSave.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;


    public class SaveLoad : MonoBehaviour
    {
        /// <summary>
        /// SaveFieldData reads the grid size and the block objects from this, so it must be
        /// assigned before that method runs.
        /// </summary>
        public GameGenerateField gameGenerateField;

        // Initialize all data in PlayerPrefs
        public void InitializeAllData()
        {
            // The flags are kept as the strings "true" and "false" because LoadAllData reads them
            // back with bool.Parse.
            PlayerPrefs.SetInt("first_run", 1);
            PlayerPrefs.SetString("music", "true");
            PlayerPrefs.SetInt("total_time", 0);
            PlayerPrefs.SetInt("best_time", 0);
            PlayerPrefs.SetInt("best_steps", 0);
            PlayerPrefs.SetInt("current_time", 0);
            PlayerPrefs.SetString("continue_game", "false");
            PlayerPrefs.SetInt("current_score", 0);
            PlayerPrefs.SetInt("counter_steps", 0);
            PlayerPrefs.SetInt("counter_blocks_on_field", 10);
            PlayerPrefs.SetInt("current_counter_blocks_on_field", 10);
        }

        void Update()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.Q))
            {
                ResetAllData();
            }
        }


        // Reset Data
        public void ResetAllData()
        {
            // DeleteAll also removes "first_run", so the LoadAllData call that follows writes the
            // defaults again and resets VariableManager to them.
            PlayerPrefs.DeleteAll();
            LoadAllData();
        }

        
        // Save field data
        public void SaveFieldData()
        {
            List<Dictionary<string, string>> data = new List<Dictionary<string, string>>();

            // Cells are added with x in the outer loop and y in the inner one, so a 2x3 field
            // gives 0:0, 0:1, 0:2, 1:0, 1:1, 1:2. Key b holds "x:y", and c, d and e hold the
            // block's value, state and countFindBlock as strings.
            for (int x = 0; x < gameGenerateField.width; x++)
            {
                for (int y = 0; y < gameGenerateField.height; y++)
                {
                    Dictionary<string, string> block = new Dictionary<string, string>();
                    block.Add("b", x + ":" + y);
                    block.Add("c", gameGenerateField.blocks[x, y].value.ToString());
                    block.Add("d", gameGenerateField.blocks[x, y].state.ToString());
                    block.Add("e", gameGenerateField.blocks[x, y].countFindBlock.ToString());

                    data.Add(block);
                }
            }

            PlayerPrefs.SetString("field_data", MiniJSON.Json.Serialize(data));
        }

        /// <summary>
        ///     Save alldata when we exit game
        /// </summary>
        public void SaveAllFieldData()
        {
            // Only a finished run is compared against the best time and steps; an unfinished one
            // is saved as it stands, to be continued.
            if (VariableManager.currentScore >= VariableManager.currentCounterBlocksOnField)
                UpdateScoreBeforeSave();

            // Setting continue_game to true lets the next LoadAllData mark the run as resumable.
            PlayerPrefs.SetString("continue_game", "true");
            PlayerPrefs.SetInt("current_time", VariableManager.currentTime);
            PlayerPrefs.SetInt("current_score", VariableManager.currentScore);
            PlayerPrefs.SetInt("counter_steps", VariableManager.counterStep);
            PlayerPrefs.SetInt("total_time", VariableManager.totalTime);
            PlayerPrefs.SetInt("current_counter_blocks_on_field", VariableManager.currentCounterBlocksOnField);

            SaveFieldData();
        }


        /// <summary>
        ///     Load all game data from PlayerPrefs
        /// </summary>
        public void LoadAllData()
        {
            // "first_run" acts as the marker that defaults have been written, so it is checked
            // before any value is read.
            if (!PlayerPrefs.HasKey("first_run"))
                InitializeAllData();


            VariableManager.firstRun = PlayerPrefs.GetInt("first_run");
            VariableManager.music = bool.Parse(PlayerPrefs.GetString("music"));
            VariableManager.totalTime = PlayerPrefs.GetInt("total_time");
            VariableManager.bestTime = PlayerPrefs.GetInt("best_time");
            VariableManager.bestStep = PlayerPrefs.GetInt("best_steps");
            VariableManager.continueGame = bool.Parse(PlayerPrefs.GetString("continue_game"));
            VariableManager.currentScore = PlayerPrefs.GetInt("current_score");
            VariableManager.counterStep = PlayerPrefs.GetInt("counter_steps");
            VariableManager.currentTime = PlayerPrefs.GetInt("current_time");
            VariableManager.counterBlocksOnField = PlayerPrefs.GetInt("counter_blocks_on_field");
            VariableManager.currentCounterBlocksOnField = PlayerPrefs.GetInt("current_counter_blocks_on_field");

            
        }


        /// <summary>
        ///     Load field data
        /// </summary>
        public List<object> LoadFieldData(string playerPrefsKey)
        {
            // This returns MiniJSON's parse of the stored text cast to a list, with one element
            // for each cell written by SaveFieldData.
            return (List<object>)Json.Deserialize(PlayerPrefs.GetString(playerPrefsKey));
        }


        /// <summary>
        ///     Save if new game was started
        /// </summary>
        public void SaveNewGame()
        {
            // total_time and the best results are kept, and the per-run counters are zeroed both
            // here and in VariableManager, so stored and in-memory state match without a reload.
            PlayerPrefs.SetInt("total_time", VariableManager.totalTime);
            PlayerPrefs.SetString("continue_game", "false");
            PlayerPrefs.SetInt("current_score", 0);
            PlayerPrefs.SetInt("counter_steps", 0);
            PlayerPrefs.SetInt("current_time", 0);

            VariableManager.continueGame = false;
            VariableManager.currentScore = 0;
            VariableManager.currentTime = 0;
            VariableManager.counterStep = 0;
        }


        /// <summary>
        ///     When all field appeared clear, go to next level
        /// </summary>
        public void SaveNextLevel()
        {
            // Unlike SaveAllFieldData, this compares against the best results with no score check
            // first.
            UpdateScoreBeforeSave();

            PlayerPrefs.SetString("continue_game", "false");
            PlayerPrefs.SetInt("current_score", VariableManager.currentScore);
            PlayerPrefs.SetInt("counter_steps", VariableManager.counterStep);
            PlayerPrefs.SetInt("current_time", VariableManager.currentTime);
            PlayerPrefs.SetInt("total_time", VariableManager.totalTime);
        }

        /// <summary>
        ///     Update best score before save
        /// </summary>
        public void UpdateScoreBeforeSave()
        {
            // && binds tighter than ||. A record needs fewer seconds and fewer steps than the
            // best, unless both bests are 0. With a best of 60 s and 40 steps, 50 s and 35 steps
            // replaces it, but 50 s and 45 steps does not.
            if (VariableManager.currentTime < VariableManager.bestTime && VariableManager.counterStep < VariableManager.bestStep || (VariableManager.bestTime == 0 && VariableManager.bestStep == 0))
            {
                VariableManager.bestTime = VariableManager.currentTime;
                PlayerPrefs.SetInt("best_time", VariableManager.bestTime);

                VariableManager.bestStep = VariableManager.counterStep;
                PlayerPrefs.SetInt("best_steps", VariableManager.bestStep);
            }
        }


    }
