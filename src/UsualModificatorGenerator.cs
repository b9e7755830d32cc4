/*
 * Stash-driven generator. The count still available starts at the stash total; each generation
 * takes one, each refusal returns one, and canGenerate turns false at zero. On every pick it
 * chooses assisted or normal rules. On any difficulty but Hard, it weights each stash entry by its
 * probability times two rule factors. If that weighted pick gives no index, it falls back to the
 * stash's parameterless GetIndexByProbabilities. The chosen entry's amount and the stash totals
 * are then lowered by one.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class UsualModificatorGenerator : AModificatorGenerator
{
    protected const float kZeroProbabilityFactor = 0.0f;
    protected const float kOneProbabilityFactor  = 1.0f;
    
    /// <summary>
    /// Multiplied by how far past the threshold an entry is, which makes its weight far larger than
    /// an unscaled one.
    /// </summary>
    protected const float kUltimateProbabilityFactor = 100_000_000_00f;

    protected ConfigProfile.Gameplay.ModificatorRules _rules;

    protected int _totalAmountToGenerate;

    public override void Init()
    {
        base.Init();
        InitGenerator();
    }

    public override bool canGenerate => _totalAmountToGenerate > 0;

    public override void Refuse(ModificatorName name)
    {
        var modificator = _stash[name];
        
        UpdateStashProbabilities(modificator, 1);
    }
    
    protected override void UpdateStashProbabilities(IStashedModificator modificator, int amount)
    {
        base.UpdateStashProbabilities(modificator, amount);
        _totalAmountToGenerate += amount; 
    }

    protected override ModificatorName GenerateInternal()
    {
        var manager = ConfigManager.I;
        var profile = manager.profile;
        var gameplay = profile.gameplay;

        var assistanceManager = AssistanceManager.I;
        var isAssistanceRequired = assistanceManager.isAssistanceRequired;

        _rules = isAssistanceRequired
            ? gameplay.assistedModificatorRules
            : gameplay.normalModificatorRules;

        // -1 means no pick yet; it stays -1 on Hard, which sends control to the fallback below.
        var playerIndex = -1;

        var modificators = _stash.modificators;

        var options = OptionsManager.I;
        var gameplayData = options.gameplay;
        var difficulty = gameplayData.slot.difficulty;
        var isEasyDifficulty = GameDifficulty.Hard != difficulty; 
        
        if (isEasyDifficulty)
        {
            var predicate = RandomUtility.Mul(new RandomUtility.ProbabilityPredicate<IStashedModificator>[]
            {
                ProbabilityPredicate,
                ProbabilityFactorWithSimultaneousness,
                ProbabilityFactorWithGuarantee
            });

            playerIndex = modificators.GetIndexByProbabilities(predicate);
        }
        
        if (playerIndex < 0)
        {
            // Reached on Hard, or whenever the weighted pick returned a negative index.
            playerIndex = modificators.GetIndexByProbabilities();
        }

        var modificator = modificators[playerIndex];
        
        UpdateStashProbabilities(modificator, -1);
        
        return modificator.name;
    }

    private float ProbabilityPredicate(IStashedModificator modificator) => modificator.probability;
    
    private float ProbabilityFactorWithGuarantee(IStashedModificator modificator)
    {
        if (!_rules.isGuaranteedRuleUsed) return kOneProbabilityFactor;
        var threshold = _rules.guaranteedThreshold;
        if (threshold <= 0) return kOneProbabilityFactor;

        if (_stashedModificatorIDs.TryGetValue(modificator.name, out var id))
        {
            var lastIndex = _generatedLastIndex[id];
            // Generations since this entry was last produced, minus the threshold, plus one. For
            // example, total 10, last 6 and threshold 3 give 2, so the factor is twice the base
            // multiplier.
            var counter = (_totalGeneratedCount - lastIndex) - threshold + 1;

            if (counter > 0) return kUltimateProbabilityFactor * counter; 
        }

        return kOneProbabilityFactor;
    }
    
    private float ProbabilityFactorWithSimultaneousness(IStashedModificator modificator)
    {
        if (!_rules.isSimultaneousRuleUsed) return kOneProbabilityFactor;
        
        if (_stashedModificatorIDs.TryGetValue(modificator.name, out var id))
        {
            var count = _simultaneousCount[id]; 
            // An entry with two or more generated but unused copies gets weight 0.
            if (count >= 2) return kZeroProbabilityFactor;
        }

        return kOneProbabilityFactor;
    }

    private void InitGenerator()
    {
        _totalAmountToGenerate = _stash.totalAmount;
    }
}
