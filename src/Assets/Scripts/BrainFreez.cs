namespace Assets.Scripts.BrainFreez
{
    // The namespace of the Brain Freeze scripts, which BrainFreezPlayer imports.
}
