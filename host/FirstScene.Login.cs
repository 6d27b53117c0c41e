/*
 * Builds the login user interface at run time under one "Login" root. It makes the shared services
 * first: the canvas, the click controller, the notifications, the message panel and UIHelper. Then
 * it builds each panel, fills its handler's fields and wires every input field's changes to that
 * panel's button check. LoginButton and LoginField look up each control's place in
 * StartSettings.LoginPlaces by name. Once every UIHelper field is set, every panel except the
 * start panel and the off-screen sign-in panel is hidden.
 */
using Handlers.LoginSceneHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The login panels, on the first scene (the loading scene, whose handler shows UIHelper's fill-info panel): the
    /// sequencer UIHelper with its start panel, the sign-in panel that slides in from the right, and the panels it opens
    /// one at a time (create account, forgot password, fill info, verification, loading); the notifications and the
    /// message panel their handlers report to. Each field's change calls its panel's button check, as the scene's
    /// events would. Their places are in StartSettings.Login.
    /// </summary>
    public static partial class FirstScene
    {
        /// <summary>
        /// The order matters here: each handler's fields are assigned before its Update check runs,
        /// and the panels are hidden only after MatchScene.Parts(ui) has seen the fully filled
        /// UIHelper.
        /// </summary>
        static void BuildLogin()
        {
            GameObject root = Root("Login");
            GameObject canvas = MatchScene.Canvas(root, "Login Canvas");
            // The sorting order from the settings decides which canvas draws over the others,
            // since a higher order draws on top.
            canvas.GetComponent<Canvas>().sortingOrder = StartSettings.LoginSortingOrder;
            Child<ClickController>(root, "ClickController");
            Child<NotificationSystemHandler>(root, "Notifications").notificationText = UI<TextMeshProUGUI>(canvas, "Notification");
            ShowMessagePanelHandler messages = Child<ShowMessagePanelHandler>(root, "Message Panel");
            messages.panel = UI<RectTransform>(canvas, "Message").gameObject;
            messages.messageText = UI<TextMeshProUGUI>(messages.panel, "Message Text");
            // The message panel stays hidden until its handler has a message to show.
            messages.panel.SetActive(false);
            UIHelper ui = root.AddComponent<UIHelper>();

            // The sign-in panel: out of view until the start panel's Sign In slides it in (its Back slides it out).
            RectTransform signInPanel = UI<RectTransform>(canvas, "Sign In Panel");
            SignInPanelHandler signIn = signInPanel.gameObject.AddComponent<SignInPanelHandler>();
            // This slide handler sits on the sign-in panel itself, and its SignIn is the target of
            // the start panel's Sign In button below.
            StartPanelHandler slide = signInPanel.gameObject.AddComponent<StartPanelHandler>();
            // The typed string is discarded, so each keystroke only reruns the panel's check.
            signIn.emailIF = LoginField(signInPanel.gameObject, "Sign In Email", _ => signIn.UpdateButton());
            signIn.passwordIF = LoginField(signInPanel.gameObject, "Sign In Password", _ => signIn.UpdateButton());
            signIn.signInGameObject = LoginButton(signInPanel.gameObject, "Log In", signIn.SignIn);
            LoginButton(signInPanel.gameObject, "Forgot Password", signIn.ForgotPassword);
            LoginButton(signInPanel.gameObject, "Sign In Back", signIn.Cancel);
            // Running the check once now makes the Log In button match the still-empty fields
            // before anyone types.
            signIn.UpdateButton();
            // The panel is parked off-screen by its x offset rather than deactivated, so it can
            // slide in later.
            signInPanel.anchoredPosition = new Vector2(StartSettings.SignInPanelAwayX, 0f);

            ui.startPanel = UI<RectTransform>(canvas, "Start Panel").gameObject;
            LoginButton(ui.startPanel, "Sign In", slide.SignIn);
            LoginButton(ui.startPanel, "Create Account", ui.OpenCreateAccountPanel);

            // Create account: the email step, then the names step.
            CreateAccountPanelHandler create = UI<CreateAccountPanelHandler>(canvas, "Create Account Panel");
            create.emailPasswordContainer = UI<RectTransform>(create.gameObject, "Email Password").gameObject;
            create.firstLastNicknameContainer = UI<RectTransform>(create.gameObject, "First Last Nickname").gameObject;
            // One listener is shared by all six create-account fields, and it reruns both the
            // Create check and the Sign In check.
            UnityAction<string> updateCreate = _ => { create.UpdateCreateButton(); create.UpdateSignInButton(); };
            create.emailIF = LoginField(create.emailPasswordContainer, "Email", updateCreate);
            create.passwordIF = LoginField(create.emailPasswordContainer, "Password", updateCreate);
            create.repeatPasswordIF = LoginField(create.emailPasswordContainer, "Repeat Password", updateCreate);
            create.nicknameIF = LoginField(create.firstLastNicknameContainer, "Nickname", updateCreate);
            // onEndEdit fires when editing ends, not on each keystroke, so the profanity check
            // runs once per edit of the nickname.
            create.nicknameIF.onEndEdit.AddListener(_ => create.CheckNickNameForProfanities());
            create.firstNameIF = LoginField(create.firstLastNicknameContainer, "First Name", updateCreate);
            create.lastNameIF = LoginField(create.firstLastNicknameContainer, "Last Name", updateCreate);
            // SetContainerActive(false) moves to the names step, and true moves back to the email
            // step.
            LoginButton(create.emailPasswordContainer, "Next", () => create.SetContainerActive(false));
            LoginButton(create.firstLastNicknameContainer, "Back", () => create.SetContainerActive(true));
            create.createAccountGameObject = LoginButton(create.gameObject, "Create", create.CreateAccount);
            create.signInGameObject = LoginButton(create.gameObject, "Create Sign In", create.SignIn);
            create.UpdateSignInButton();
            LoginButton(create.gameObject, "Cancel", create.Cancel);
            // The names step starts hidden, so the email step shows first.
            create.firstLastNicknameContainer.SetActive(false);
            // UIHelper receives both the panel's object and its handler, and the two must refer to
            // the same panel.
            ui.createAccountPanel = create.gameObject;
            ui.createAccountPanelHandler = create;

            ForgotPasswordPanelHandler forgot = UI<ForgotPasswordPanelHandler>(canvas, "Forgot Password Panel");
            forgot.emailIF = LoginField(forgot.gameObject, "Email", _ => forgot.UpdateRecoverButton());
            forgot.recoverGameObject = LoginButton(forgot.gameObject, "Recover", forgot.RecoverPassword);
            LoginButton(forgot.gameObject, "Recover Cancel", forgot.Cancel);
            forgot.UpdateRecoverButton();
            ui.forgotPasswordPanel = forgot.gameObject;

            FillInfoPanelHandler fill = UI<FillInfoPanelHandler>(canvas, "Fill Info Panel");
            fill.nicknameIF = LoginField(fill.gameObject, "Nickname", _ => fill.UpdateContinueButton());
            fill.firstNameIF = LoginField(fill.gameObject, "First Name", _ => fill.UpdateContinueButton());
            fill.lastNameIF = LoginField(fill.gameObject, "Last Name", _ => fill.UpdateContinueButton());
            fill.continueGameObject = LoginButton(fill.gameObject, "Continue", fill.Continue);
            fill.UpdateContinueButton();
            ui.fillInfoPanel = fill.gameObject;

            ui.verificationPanel = VerificationPanel(canvas);
            ui.loadingPanel = UI<RectTransform>(canvas, "Login Loading Panel").gameObject;
            ui.loadingPanelButton = UI<Button>(ui.loadingPanel, "Abort");
            ui.loadingRefreshPanelButton = UI<Button>(ui.loadingPanel, "Refresh");
            ui.logoutButton = UI<RectTransform>(canvas, "Logout").gameObject;
            // This runs after every UIHelper field above is assigned.
            MatchScene.Parts(ui);
            // The start panel stays visible, and the sign-in panel is already out of view through
            // its offset.
            foreach (GameObject panel in new[] { ui.createAccountPanel, ui.forgotPasswordPanel, ui.fillInfoPanel, ui.verificationPanel, ui.loadingPanel, ui.logoutButton })
                panel.SetActive(false);
        }

        /// <summary>A login button at its place (StartSettings.LoginPlaces), calling its target.</summary>
        static ModularUIButtonHandler LoginButton(GameObject parent, string name, UnityAction target)
        {
            // Button names share one places table across all panels, which is why the buttons get
            // distinct names such as "Sign In Back" and "Recover Cancel". A name with no entry in
            // the table fails this lookup.
            Button button = MatchScene.Button(parent, name, StartSettings.LoginPlaces[name]);
            button.onClick.AddListener(target);
            // Each login button also gets the modular handler with the shared colour library.
            ModularUIButtonHandler modular = button.gameObject.AddComponent<ModularUIButtonHandler>();
            modular.button = button;
            modular.colorLibrary = StartSettings.ButtonColors;
            return MatchScene.Parts(modular);
        }

        /// <summary>An input field at its place, with its text, calling its panel's check on each change.</summary>
        static TMP_InputField LoginField(GameObject parent, string name, UnityAction<string> changed)
        {
            // Field names such as "Email" and "Nickname" recur across panels and share one entry
            // in the table. Their fields therefore sit at the same screen position, one per panel.
            TMP_InputField field = InputField(parent, name, StartSettings.LoginPlaces[name]);
            // The listener is added after the field is built, so nothing done during construction
            // triggers the check.
            field.onValueChanged.AddListener(changed);
            return field;
        }
    }
}
