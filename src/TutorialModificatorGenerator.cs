/*
 * Picks the next modificator for the tutorial in one of three modes. Manual hands out the chosen
 * modificator once per assignment. SemiAuto hands it out every time until it is None. Auto replays
 * used modificators, the last one used first.
 */
using System;
using System.Collections.Generic;
using DALRITRO.Items;
using DALRITRO.Utilities;
using UnityEngine;

public class TutorialModificatorGenerator : AModificatorGenerator
{
    public enum Mode
    {
        Manual, SemiAuto, Auto,
    }
    private bool _canGenerateManual;
    private Mode _mode = Mode.Manual;
    private Stack<ModificatorName> _usedModificators = new Stack<ModificatorName>();
    private ModificatorName _modificator = ModificatorName.Bumper;
    
    /// <summary>
    /// Only an assignment made while in Manual mode arms generation; changing the mode alone arms
    /// nothing.
    /// </summary>
    public ModificatorName modificator
    {
        get => _modificator;
        set
        {
            _modificator = value;
            if (_mode == Mode.Manual)
            {
                _canGenerateManual = true;
            }
        }
    }

    public Mode mode
    {
        get => _mode;
        set => _mode = value;
    }
    
    protected TutorialModificatorGenerator()
    {
        mode = Mode.Manual;
    }

    public override bool canGenerate
    {
        get
        {
            // Example: in Manual mode, setting modificator to Bumper gives true; after one
            // GenerateManual it is false until the next assignment.
            return _mode switch
            {
                Mode.Manual => _canGenerateManual,
                Mode.SemiAuto => _modificator != ModificatorName.None,
                _ => _usedModificators.Count > 0
            };
        }
    }
    
    public override void Refuse(ModificatorName name)
    {
    }

    public void OnModificatorUsed(ModificatorName name)
    {
        // Uses outside Auto mode are not remembered.
        if (_mode == Mode.Auto)
        {
            _usedModificators.Push(name);
        }
    }
    
    protected override ModificatorName GenerateInternal()
    {
        switch (_mode)
        {
            case Mode.Manual:
                return GenerateManual();

            case Mode.SemiAuto:
                return GenerateSemiAuto();

            case Mode.Auto:
                return GenerateAuto();
        }
        // Reached only for a Mode value outside the three named ones.
        throw new InvalidOperationException();
    }

    private ModificatorName GenerateManual()
    {
        _canGenerateManual = false;
        return _modificator;
    }

    private ModificatorName GenerateSemiAuto()
    {
        return _modificator;
    }

    private ModificatorName GenerateAuto()
    {
        // canGenerate reports false on an empty stack, where Pop would throw.
        return _usedModificators.Pop();
    }
}
