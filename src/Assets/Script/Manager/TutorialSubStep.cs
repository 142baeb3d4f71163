/*
 * Groups what one tutorial sub-step needs: its identifier, result, condition, pre-effects and user
 * action, each created empty except the result.
 */
using UnityEngine;



public class TutorialSubStep
{
	public int				tutorialIdentifier				{ get; private set; }
	public TutorialSubStepResult		result;
	public TutorialSubStepCondition		condition = new TutorialSubStepCondition();
	public TutorialSubStepPreEffect		preEffect = new TutorialSubStepPreEffect();
	public TutorialSubStepUserAction	userAction = new TutorialSubStepUserAction();



	public TutorialSubStep( TutorialIdentifier tutorialIdentifier )
	{
		// Stored as an int with a private setter, so it is fixed once the sub-step is built.
		this.tutorialIdentifier = ( int )tutorialIdentifier;
		
		result = new TutorialSubStepResult( tutorialIdentifier );
	}
}
