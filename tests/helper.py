"""Drives the running site as the browser does: pages, form fields, callbacks, postbacks; reads the database."""
import json
import os
import subprocess
from html.parser import HTMLParser

import requests

BASE = 'http://127.0.0.1:8080'
SOCKET = os.path.join(os.path.dirname(__file__), '..', '.data', 'run', 'db.sock')


def db(sql):
    """The rows of the SQL, run as root on the site's database, each a list of strings."""
    out = subprocess.run(['mariadb', '-uroot', '-S', SOCKET, '-N', '-B', 'Enterprise', '-e', sql],
                         check=True, capture_output=True, text=True).stdout
    return [line.split('\t') for line in out.splitlines()]


class Form(HTMLParser):
    """The fields that a browser would post, as the page set them."""
    def __init__(self, text):
        super().__init__()
        self.fields, self.select, self.textarea = {}, None, None
        self.feed(text)

    def handle_starttag(self, tag, attrs):
        a = dict(attrs)
        if tag == 'input' and a.get('name') and a.get('type', 'text') in ('hidden', 'text'):
            self.fields[a['name']] = a.get('value') or ''
        elif tag == 'select' and 'size' not in a:
            self.select = a.get('name')
        elif tag == 'option' and self.select and ('selected' in a or self.select not in self.fields):
            self.fields[self.select] = a.get('value', '')
        elif tag == 'textarea':
            self.textarea = a.get('name')
            self.fields[self.textarea] = ''

    def handle_endtag(self, tag):
        if tag == 'select':
            self.select = None
        if tag == 'textarea':
            self.textarea = None

    def handle_data(self, data):
        if self.textarea:
            self.fields[self.textarea] += data


def signed_in(login='admin', access='All'):
    session = requests.Session()
    answer = session.post(BASE + '/SignIn.axd', data={'login': login, 'access': access, 'ReturnUrl': ''})
    assert 'Signed in' in answer.text
    return session


class Page:
    def __init__(self, session, path):
        self.session, self.url = session, BASE + path
        self.html = session.get(self.url).text
        self.fields = Form(self.html).fields

    def callback(self, control, argument, **fields):
        """Sends a control's callback with the form's current values; its answer: html and props."""
        self.fields.update(fields)
        answer = self.session.post(self.url, data=dict(self.fields, __CALLBACKID=control, __CALLBACKPARAM=argument)).text
        assert not answer.startswith('e'), answer
        result = json.loads(answer[answer.index('|') + 1:])
        self.fields.update({k: v for k, v in Form(result['html']).fields.items()})
        return result

    def postback(self, target, files=None, **fields):
        self.fields.update(fields)
        data = dict(self.fields, __EVENTTARGET=target, __EVENTARGUMENT='')
        answer = self.session.post(self.url, data=data, files=files)
        if answer.headers.get('Content-Type', '').startswith('text/html'):
            self.html = answer.text
            self.fields = Form(self.html).fields
        return answer
