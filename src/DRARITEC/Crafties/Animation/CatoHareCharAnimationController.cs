/*
 * Tracks whether the character is a cat or a hare through the IsCat animator flag. Eating fish or
 * fish soup makes it a cat, and eating a carrot makes it a hare. The flag is copied into State so
 * that ManualStart can restore the form later.
 */
namespace DRARITEC.Crafties.Animation
{
    public class CatoHareCharAnimationController : HandLessCharAnimationController
    {
        public enum CatohareStates
        {
            Cat = 0,
            Hare
        }

        public CatohareStates CurrentCatohareState
        {
            get { return Handler["IsCat"] ? CatohareStates.Cat : CatohareStates.Hare; }
        }

        protected override void Eat(string moName, bool tasty)
        {
            base.Eat(moName, tasty);

            if (moName == "Fish" || moName == "Soup_Fish")
            {
                if (!Handler["IsCat"]) Handler["IsCat"] = true;
            }
            if (moName == "Carrot" && Handler["IsCat"]) Handler["IsCat"] = false;

            // Copies the flag into State after every meal, even when the meal did not change the
            // form.
            State["IsCat"] = Handler["IsCat"];
        }

        public override void ManualStart()
        {
            base.ManualStart();
            object isCat;
            // A missing or false IsCat entry starts the character as a hare.
            if (State.TryGetValue("IsCat", out isCat) && (bool)isCat)
                Handler["IsCat"] = true;
            else
                Handler["IsCat"] = false;
        }
    }


}
